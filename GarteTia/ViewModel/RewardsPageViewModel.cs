/*
 * Drives a rewards screen that shows either the reward catalogue with the user's point balance or
 * the user's claim history, and lets a signed-in user claim an offer. Construction chooses between
 * a guest view, when there is no token, and an immediate catalogue load. GetRewardData fetches one
 * response that holds the balance, the catalogue and the claim history, and rebuilds RewardList
 * from the part for the chosen tab, giving each row a label, colour, enabled flag and info flag. A
 * claim runs from RedeemCommand through RedeemReward to the claim endpoint, then broadcasts a
 * "RewardPoints" message and reloads the catalogue. IsBusy serves as a gate that is true while a
 * claim may start.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Windows.Input;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using GarteTia.ConstantHelper;
using GarteTia.Model;
using GarteTia.Services.ApiService;
using GarteTia.Views;
using GarteTia.Views.Popup;
using Xamarin.Forms;
using static GarteTia.ConstantHelper.Constants;

namespace GarteTia.ViewModel
{
    public class RewardsPageViewModel : BaseViewModel
    {
        private int _myRewardsPoint;
        private bool _isListRefreshing;
        private bool isGuestViewVisible;
        private ObservableCollection<Reward> _rewardList;
        private int _redeemRewardId;
        private int _point;
        private string _title;
        private bool _isEmpltyTextVisible;
        private bool _isClaimBtnEnable;
        private bool _isOfferBtnEnable;
        /// <summary>
        /// True means a claim may start: RedeemCommand proceeds only while it is true and sets it
        /// false, and RedeemReward's finally block sets it back to true. The constructor sets it
        /// true only for signed-in users.
        /// </summary>
        private bool _isBusy;
        /// <summary>
        /// True while RewardList holds the catalogue and false while it holds the claim history.
        /// GetRewardData sets it from its argument; refresh passes it back to reload the same tab,
        /// and RedeemCommand reads it to allow claims only from the catalogue.
        /// </summary>
        private bool _isOfferListShown;
        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                _isBusy = value;
                OnPropertyChanged(nameof(IsBusy));
            }
        }
        public bool IsOfferBtnEnable
        {
            get
            {
                return _isOfferBtnEnable;
            }
            set
            {
                _isOfferBtnEnable = value;
                OnPropertyChanged(nameof(IsOfferBtnEnable));
            }
        }
        public bool IsClaimBtnEnable
        {
            get
            {
                return _isClaimBtnEnable;
            }
            set
            {
                _isClaimBtnEnable = value;
                OnPropertyChanged(nameof(IsClaimBtnEnable));
            }
        }
        public bool IsEmpltyTextVisible
        {
            get
            {
                return _isEmpltyTextVisible;
            }
            set
            {
                _isEmpltyTextVisible = value;
                OnPropertyChanged(nameof(IsEmpltyTextVisible));
            }
        }
        public string Title
        {
            get
            {
                return _title;
            }

            set
            {
                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }
        public int Point
        {
            get
            {
                return _point;
            }

            set
            {
                _point = value;
                OnPropertyChanged(nameof(Point));
            }
        }
        public int RedeemRewardId
        {
            get
            {
                return _redeemRewardId;
            }

            set
            {
                _redeemRewardId = value;
                OnPropertyChanged(nameof(RedeemRewardId));
            }
        }

        public bool IsGuestViewVisible
        {
            get { return isGuestViewVisible; }
            set
            {
                isGuestViewVisible = value;
                OnPropertyChanged(nameof(IsGuestViewVisible));
            }
        }

        public bool IsListRefreshing
        {
            get
            {
                return _isListRefreshing;
            }

            set
            {
                _isListRefreshing = value;
                OnPropertyChanged(nameof(IsListRefreshing));
            }
        }
        /// <summary>
        /// Balance taken from the last successful load. Each catalogue row's Point is compared with
        /// it to decide whether the row can be claimed.
        /// </summary>
        public int MyRewardsPoints
        {
            get
            {
                return _myRewardsPoint;
            }
            set
            {
                _myRewardsPoint = value;
                OnPropertyChanged(nameof(MyRewardsPoints));
            }
        }
        public ObservableCollection<Reward> RewardList
        {
            get
            {
                return _rewardList;
            }

            set
            {
                _rewardList = value;
                OnPropertyChanged(nameof(RewardList));
            }
        }

        public bool IsOfferListShown
        {
            get
            {
                return _isOfferListShown;
            }
            set
            {
                _isOfferListShown = value;
                OnPropertyChanged(nameof(IsOfferListShown));
            }
        }

        /// <summary>
        /// Without a token only the guest view is turned on and nothing is fetched; IsBusy and
        /// IsOfferListShown stay false, so RedeemCommand ignores every tap. With a token the
        /// catalogue load starts at once, but GetRewardData is async void, so the constructor
        /// returns before any data arrives.
        /// </summary>
        public RewardsPageViewModel()
        {
            RewardList = new ObservableCollection<Reward>();
            if (string.IsNullOrEmpty(App.Token))
            {
                IsGuestViewVisible = true;
            }
            else
            {
                IsGuestViewVisible = false;
                IsEmpltyTextVisible = false;
                IsClaimBtnEnable = true;
                IsOfferBtnEnable = true;
                IsBusy = true;
                GetRewardData(true);

            }
        }

        /// <summary>
        /// Each read of this getter builds a new Command. The refresh indicator is cleared before
        /// the reload starts, so it stops at once while the shimmer covers the fetch. Passing
        /// IsOfferListShown keeps the user on the tab they were viewing.
        /// </summary>
        public ICommand RefreshRewardListCommand
        {
            get
            {
                return new Command(() =>
                {
                    IsListRefreshing = false;
                    GetRewardData(IsOfferListShown);
                });
            }
        }
        /// <summary>
        /// Acts only on the catalogue tab and only when no claim is running. The first tap closes
        /// the IsBusy gate, so a second tap before RedeemReward finishes does nothing. The
        /// parameter must be the tapped Reward row; its Id goes into RedeemRewardId, which
        /// RewardRequest reads when RedeemReward builds the request body.
        /// </summary>
        public ICommand RedeemCommand
        {
            get
            {
                return new Command((paramter) =>
                {
                    if (IsOfferListShown && IsBusy)
                    {
                        ShowLoader();
                        IsBusy = false;
                        IsClaimBtnEnable = false;
                        Reward reward = (Reward)paramter;
                        RedeemRewardId = reward.Id;
                        RedeemReward();
                    }
                });
            }
        }

        /// <summary>
        /// Opens a popup with the row's CancelReason. GetRewardData copies that reason into every
        /// claim row, but only cancelled claims, status 5, have their info button made visible.
        /// </summary>
        public ICommand RewardRejectedInfoCommand
        {
            get
            {
                return new Command(async (paramter) =>
                {
                    Reward reward = (Reward)paramter;
                    await App.Current.MainPage.Navigation.PushPopupAsync(new RejectedRewardsInfoPopup(reward.CancelReason));
                });
            }
        }

        /// <summary>
        /// Becomes the JSON body of the claim POST. It carries only the id that RedeemCommand
        /// stored just before RedeemReward was called.
        /// </summary>
        private RewardRedeemModel RewardRequest()
        {
            return new RewardRedeemModel
            {
                Id = RedeemRewardId
            };
        }

        /// <summary>
        /// Posts the claim for RedeemRewardId. On success it tells other pages to refresh points
        /// through the "RewardPoints" message and reloads the catalogue; otherwise it says why.
        /// Whatever the outcome, the finally block hides the loader, reopens the IsBusy gate and
        /// the Claimed button.
        /// </summary>
        public async void RedeemReward()
        {
            try
            {
                ShowLoader();
                var response = await Api_Service.CallApi(HttpMethod.Post, Constants.ClaimRewards, JsonConvert.SerializeObject(RewardRequest()), true);
                // response.Success covers the HTTP call itself. The converted body's own Success
                // then says whether the claim was accepted, and its Message is toasted in both
                // cases.
                if (response.Success)
                {
                    var myRewardsClaimResponse = Api_Service.ConvertResult<RewardRedeem>(response.Result);
                    if (myRewardsClaimResponse.Success)
                    {
                        UserDialogs.Instance.Toast(myRewardsClaimResponse.Message);
                        MessagingCenter.Send<string>("Update", "RewardPoints");
                        // This reload is not awaited, so the finally block below reopens the gate
                        // and the button before the new catalogue arrives.
                        GetRewardData(true);
                    }
                    else
                    {
                        UserDialogs.Instance.Toast(myRewardsClaimResponse.Message);
                    }
                }
                else
                {
                    UserDialogs.Instance.Toast(Constants.SomethingWentWrongMsg);
                }
            }
            catch (Exception ex)
            {

                Console.WriteLine(ex.Message);
                UserDialogs.Instance.Toast(Constants.SomethingWentWrongMsg);
            }
            finally
            {
                HideLoader();
                IsBusy = true;
                IsClaimBtnEnable = true;
            }

        }
        /// <summary>
        /// showOffers picks which part of the one response fills RewardList: true for the
        /// catalogue, false for the claim history. The balance is refreshed in both cases. Because
        /// the method is async void, callers cannot await it. Every error ends in a toast, and the
        /// finally block always turns the shimmer off and re-enables both buttons.
        /// </summary>
        public async void GetRewardData(bool showOffers)
        {
            try
            {
                IsShimmerViewVisible = true;
                IsOfferListShown = showOffers;
                // Emptied before the request so that stale rows disappear while the shimmer is
                // showing.
                RewardList.Clear();
                var response = await Api_Service.CallApi(HttpMethod.Get, Constants.GetReward, null, true);
                // Cleared again, so that of two loads that overlap only the last one's rows stay.
                RewardList.Clear();
                if (response.Success)
                {
                    var rewardResponse = Api_Service.ConvertResult<RewardListResponseModel>(response);
                    // Set before the loop because each catalogue row is compared with it.
                    MyRewardsPoints = rewardResponse.Result.Data.UserReward;
                    if (showOffers)
                    {
                        foreach (var reward in rewardResponse.Result.Data.Rewards)
                        {

                            // Status 1 is the only live offer. Every other value is labelled
                            // Expired, so the first check below catches it.
                            if (reward.Status == 1)
                            {
                                reward.StatusName = "Redeem Now";
                                reward.IsInfoVisible = false;
                            }
                            else
                            {
                                reward.StatusName = "Expired";
                                reward.IsInfoVisible = false;
                            }

                            // Example with a balance of 120: a live reward costing 100 is enabled
                            // and blue, a live reward costing 150 is disabled and gray, and an
                            // expired reward is disabled and red whatever it costs. A reward
                            // costing exactly 120 is enabled, because the comparison is >=.
                            if (reward.StatusName == "Expired")
                            {
                                reward.IsInfoVisible = false;
                                reward.IsRewardEnable = false;
                                reward.StatusColor = Constants.Red;
                            }
                            else if (MyRewardsPoints >= reward.Point)
                            {
                                reward.IsRewardEnable = true;
                                reward.IsInfoVisible = false;
                                reward.StatusColor = Constants.AppBlueColor;
                            }
                            else
                            {
                                reward.IsRewardEnable = false;
                                reward.IsInfoVisible = false;
                                reward.StatusColor = Constants.Gray;
                            }

                            RewardList.Add(reward);
                            IsEmpltyTextVisible = false;
                        }
                    }
                    else
                    {
                        // Sets the shimmer flag again on this branch; the finally block still
                        // clears it once loading ends.
                        IsShimmerViewVisible = true;
                        foreach (var claim in rewardResponse.Result.Data.ClaimStatus)
                        {
                            claim.Reward.CancelReason = claim.RewardCancelReason;
                            // Statuses 1 to 4 are shown in green without the info button. Status 5
                            // is red and shows the info button that opens the cancel reason. Any
                            // other status keeps the StatusName, StatusColor and IsInfoVisible
                            // that came in the response.
                            if (claim.Status == 1)
                            {
                                claim.Reward.StatusName = "Active";
                                claim.Reward.StatusColor = Constants.AppGreenColor;
                                claim.Reward.IsInfoVisible = false;
                            }
                            else if (claim.Status == 2)
                            {
                                claim.Reward.StatusName = "Expired";
                                claim.Reward.StatusColor = Constants.AppGreenColor;
                                claim.Reward.IsInfoVisible = false;
                            }
                            else if (claim.Status == 3)
                            {
                                claim.Reward.StatusName = "Pending";
                                claim.Reward.StatusColor = Constants.AppGreenColor;
                                claim.Reward.IsInfoVisible = false;
                            }
                            else if (claim.Status == 4)
                            {
                                claim.Reward.StatusName = "Completed";
                                claim.Reward.StatusColor = Constants.AppGreenColor;
                                claim.Reward.IsInfoVisible = false;
                            }
                            else if (claim.Status == 5)
                            {
                                claim.Reward.StatusName = "Cancelled";
                                claim.Reward.StatusColor = Constants.AppRedColor;
                                claim.Reward.IsInfoVisible = true;
                            }
                            RewardList.Add(claim.Reward);
                            IsEmpltyTextVisible = false;
                        }
                    }
                    // Each added row hides the empty text, so the empty text appears only when the
                    // chosen list came back with no rows.
                    if (RewardList.Count == 0)
                    {
                        IsEmpltyTextVisible = true;
                    }
                }
                else
                {
                    // On failure RewardList stays empty, as cleared above, and the empty text
                    // keeps whatever value it had before.
                    UserDialogs.Instance.Toast(Constants.SomethingWentWrongMsg);
                }

            }
            catch (Exception ex)
            {

                Console.WriteLine(ex.Message);
                UserDialogs.Instance.Toast(Constants.SomethingWentWrongMsg);
            }
            finally
            {
                IsShimmerViewVisible = false;
                IsClaimBtnEnable = true;
                IsOfferBtnEnable = true;
            }

        }
        /// <summary>
        /// Builds five sample rows and keeps the ones whose IsClaimed equals the argument: three
        /// for false and two for true. It then colours each kept row by its Status text: orange for
        /// Pending, blue for text containing Reddem, and green for anything else. Any exception is
        /// ignored.
        /// </summary>
        public void LoadMockData(bool _IsClaimed)
        {
            try
            {
                ObservableCollection<RewardListModel> allRewardsList = new ObservableCollection<RewardListModel>();
                // ValidDate values are offsets from the current moment, formatted in the current
                // culture as day name, day, month name and four-digit year.
                allRewardsList.Add(new RewardListModel() { IsClaimed = false, Title = "Paytm Rs.50", ValidDate = DateTime.Now.AddDays(-1).ToString("dddd, dd MMMM yyyy"), Status = "Reddem Now" });
                allRewardsList.Add(new RewardListModel() { IsClaimed = false, Title = "Paytm Rs.30", ValidDate = DateTime.Now.AddDays(-2).ToString("dddd, dd MMMM yyyy"), Status = "Reddem Now" });
                allRewardsList.Add(new RewardListModel() { IsClaimed = false, Title = "Paytm Rs.10", ValidDate = DateTime.Now.AddDays(-1).ToString("dddd, dd MMMM yyyy"), Status = "Reddem Now" });
                allRewardsList.Add(new RewardListModel() { IsClaimed = true, Title = "Paytm Rs.100", ValidDate = DateTime.Now.AddDays(-2).ToString("dddd, dd MMMM yyyy"), Status = "Completed" });
                allRewardsList.Add(new RewardListModel() { IsClaimed = true, Title = "Paytm Rs.50", ValidDate = DateTime.Now.AddDays(5).ToString("dddd, dd MMMM yyyy"), Status = "Pending" });
                var RewardsList = allRewardsList.Where(x => x.IsClaimed == _IsClaimed);
                RewardList.Clear();
                foreach (var item in RewardsList)
                {
                    if (item.Status.Contains("Pending"))
                    {
                        item.StatusColor = Constants.AppOrangeColor;
                    }
                    else if (item.Status.Contains("Reddem"))
                    {
                        item.StatusColor = Constants.AppBlueColor;
                    }
                    else
                    {
                        item.StatusColor = Constants.AppGreenColor;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
