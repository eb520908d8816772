/*
 * Platform Apple sign-in: availability, starting it, and a completion event.
 */
using System;
using System.Threading.Tasks;

namespace GarteTia.Interface
{
    public interface IAppleSignIn
    {
        bool IsAvailable { get; }
        event EventHandler AuthCompleted;
        Task SignInAsync();
    }
}
