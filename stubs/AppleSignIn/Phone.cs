// Stand-in for the phone behind Apple sign-in: the Apple account the person at the phone signs in with.
using GarteTia.Model;

namespace AppleSignIn
{
    public static class Phone
    {
        public static AppleAccount Account;
    }
}
