// Sustituto de Acr.UserDialogs: lo que el teléfono muestra (espera y avisos) se escribe en la consola y queda en Mensajes.
using System;
using System.Collections.Generic;

namespace Acr.UserDialogs
{
    public enum MaskType { Black, Clear, Gradient, None }

    public class ToastConfig
    {
        public ToastConfig(string message) { Message = message; }
        public string Message { get; }
        public System.Drawing.Color? BackgroundColor { get; set; }
        public System.Drawing.Color? MessageTextColor { get; set; }
        public TimeSpan Duration { get; set; }
    }

    public interface IUserDialogs
    {
        void ShowLoading(string title = null, MaskType? maskType = null);
        void HideLoading();
        IDisposable Toast(ToastConfig cfg);
    }

    public class UserDialogsEnConsola : IUserDialogs
    {
        public List<string> Mensajes { get; } = new List<string>();
        public bool IsCargando { get; private set; }

        void Escribir(string mensaje)
        {
            Mensajes.Add(mensaje);
            Console.WriteLine(mensaje);
        }

        /// <summary>
        /// Unlike Acr.UserDialogs, nothing is shown. The title only goes to the console and
        /// Mensajes, and IsCargando is set.
        /// </summary>
        public void ShowLoading(string title = null, MaskType? maskType = null)
        {
            IsCargando = true;
            Escribir("[cargando] " + title);
        }

        public void HideLoading() => IsCargando = false;

        public IDisposable Toast(ToastConfig cfg)
        {
            Escribir("[toast] " + cfg.Message);
            // Disposing this does nothing, whereas the real library dismisses the toast.
            return new Toast();
        }
    }

    class Toast : IDisposable
    {
        public void Dispose() { }
    }

    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; set; } = new UserDialogsEnConsola();
    }
}
