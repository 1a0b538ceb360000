// Stand-in for Plugin.Toast (not served by the registry): the phone's toast. Each message is
// handed to whoever shows the screen (the host stand-in) through ToastPopUp.MensajeMostrado.
using System;
using Plugin.Toast.Abstractions;

namespace Plugin.Toast.Abstractions
{
    public enum ToastLength
    {
        Short,
        Long
    }

    public interface IToastPopUp
    {
        void ShowToastMessage(string message, ToastLength length);
    }
}

namespace Plugin.Toast
{
    public static class CrossToastPopUp
    {
        public static IToastPopUp Current { get; } = new ToastPopUp();
    }

    public class ToastPopUp : IToastPopUp
    {
        public static event Action<string> MensajeMostrado;

        public void ShowToastMessage(string message, ToastLength length)
        {
            MensajeMostrado?.Invoke(message);
        }
    }
}
