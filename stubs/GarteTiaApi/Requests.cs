// Stand-in for the app's REST backend: the request bodies the app sends, and the answer every endpoint gives.
namespace GarteTiaApi
{
    public class Reply
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public object Data { get; set; }
        public int Code { get; set; } = 200;

        public static Reply Ok(string message, object data = null) => new Reply { Success = true, Message = message, Data = data };

        public static Reply Fail(string message, int code = 200) => new Reply { Success = false, Message = message, Code = code };
    }

    public class LoginRequest
    {
        public string UsernameOrEmailAddress { get; set; }
        public string Password { get; set; }
    }

    public class SocialLoginRequest
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public string Type { get; set; }
        public string UserImage { get; set; }
    }

    public class RegisterRequest
    {
        public string FullName { get; set; }
        public string PhoneNumber { get; set; }
        public string EmailAddress { get; set; }
        public string Password { get; set; }
        public string ReferalCode { get; set; }
    }

    public class ResetPasswordRequest
    {
        public string EmailAddress { get; set; }
        public string Code { get; set; }
        public string NewPassword { get; set; }
    }

    public class UpdateProfileRequest
    {
        public string EmailAddress { get; set; }
        public string PhoneNumber { get; set; }
        public string UserImage { get; set; }
    }

    public class ChangePasswordRequest
    {
        public string OldPassword { get; set; }
        public string NewPassword { get; set; }
        public string ConfirmPassword { get; set; }
    }

    public class TaskRequest
    {
        public long TaskId { get; set; }
    }

    public class CompleteTaskRequest
    {
        public long TaskId { get; set; }
        public string SubmittedDate { get; set; }
        public string Remarks { get; set; }
        public List<string> Images { get; set; }
    }

    public class ClaimRequest
    {
        public long Id { get; set; }
    }
}
