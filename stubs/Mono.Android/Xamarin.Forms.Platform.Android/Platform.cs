// Stand-in for Xamarin.Forms.Platform.Android.Platform: the pages on screen, their appearing/disappearing and renderers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms.Internals;
using Context = global::Android.Content.Context;

namespace Xamarin.Forms.Platform.Android
{
    // The pages on screen are the MainPage, a NavigationPage's CurrentPage and a FlyoutPage's Detail. Whenever the
    // MainPage, a navigation stack or a Detail changes, the pages that left are sent disappearing and the pages now
    // shown appearing; a shown page is platform-enabled (so its dialogs show) and gets its exported renderer, if any.
    public sealed class Platform
    {
        private static readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> Renderers = new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();

        private readonly Context context;
        private readonly Application application;
        private readonly HashSet<Page> watched = new HashSet<Page>();
        private List<Page> shown = new List<Page>();
        private bool started;

        internal Platform(Context context, Application application)
        {
            this.context = context;
            this.application = application;
            application.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                {
                    Refresh();
                }
            };
            application.DescendantAdded += (sender, e) => DatePickerDialog.Attach(e.Element);
        }

        public static IVisualElementRenderer GetRenderer(VisualElement element)
        {
            return Renderers.TryGetValue(element, out var renderer) ? renderer : null;
        }

        internal void Start()
        {
            started = true;
            Refresh();
        }

        internal bool SendBackButtonPressed()
        {
            return application.MainPage?.SendBackButtonPressed() ?? false;
        }

        private void Refresh()
        {
            if (!started)
            {
                return;
            }

            var now = OnScreen(application.MainPage).ToList();
            var left = shown.Where(p => !now.Contains(p)).ToList();
            var came = now.Where(p => !shown.Contains(p)).ToList();
            shown = now;

            foreach (var page in left)
            {
                page.SendDisappearing();
            }
            foreach (var page in came)
            {
                Watch(page);
                CreateRenderer(page);
                page.IsPlatformEnabled = true;
                if (page is FlyoutPage flyout && flyout.Flyout != null)
                {
                    flyout.Flyout.IsPlatformEnabled = true;
                }
            }
            foreach (var page in came.Where(p => shown.Contains(p)))
            {
                page.SendAppearing();
            }
        }

        private static IEnumerable<Page> OnScreen(Page page)
        {
            while (page != null)
            {
                yield return page;
                // Modal pages are never reached from MainPage here, whereas Xamarin.Forms shows
                // its modal stack on top of MainPage.
                page = page is NavigationPage navigation ? navigation.CurrentPage
                    : page is FlyoutPage flyout ? flyout.Detail
                    : null;
            }
        }

        private void Watch(Page page)
        {
            if (!watched.Add(page))
            {
                return;
            }

            if (page is NavigationPage navigation)
            {
                navigation.Pushed += (sender, e) => Refresh();
                navigation.Popped += (sender, e) => Refresh();
                navigation.PoppedToRoot += (sender, e) => Refresh();
            }
            else if (page is FlyoutPage flyout)
            {
                flyout.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == nameof(FlyoutPage.Detail))
                    {
                        Refresh();
                    }
                };
            }
        }

        private void CreateRenderer(Page page)
        {
            if (GetRenderer(page) != null)
            {
                return;
            }

            // Only pages with a registered renderer type get a renderer here; Xamarin.Forms falls
            // back to a default renderer for every page.
            var type = Registrar.Registered.GetHandlerType(page.GetType());
            if (type == null || !typeof(IVisualElementRenderer).IsAssignableFrom(type))
            {
                return;
            }

            var renderer = (IVisualElementRenderer)Activator.CreateInstance(type, context);
            Renderers.Add(page, renderer);
            renderer.SetElement(page);
        }
    }
}
