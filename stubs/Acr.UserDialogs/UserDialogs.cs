// Stand-in for Acr.UserDialogs: alerts and prompts shown through the current main page's own
// DisplayAlert/DisplayPromptAsync, so whatever answers the page's dialogs answers these too.
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Acr.UserDialogs
{
    public enum InputType
    {
        Default,
        Email,
        Number,
        Phone
    }

    public class PromptConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; } = "OK";
        public string CancelText { get; set; } = "Cancel";
        public bool IsCancellable { get; set; }
        public string Placeholder { get; set; }
        public string Text { get; set; }
        public InputType InputType { get; set; }
    }

    public class PromptResult
    {
        public PromptResult(bool ok, string text)
        {
            Ok = ok;
            Text = text;
        }

        public bool Ok { get; }

        public string Text { get; }
    }

    public interface IUserDialogs
    {
        Task AlertAsync(string message, string title = null, string okText = null);

        Task<PromptResult> PromptAsync(string message, string title = null, string okText = null, string cancelText = null, string placeholder = "", InputType inputType = InputType.Default);

        Task<PromptResult> PromptAsync(PromptConfig config);
    }

    public class UserDialogs : IUserDialogs
    {
        /// <summary>
        /// Here Instance is ready with no platform setup, whereas the library's Instance on Android
        /// needs UserDialogs.Init with the activity first.
        /// </summary>
        public static IUserDialogs Instance { get; } = new UserDialogs();

        private static Page Pagina => Application.Current.MainPage;

        public Task AlertAsync(string message, string title = null, string okText = null) =>
            Pagina.DisplayAlert(title, message, okText ?? "OK");

        public Task<PromptResult> PromptAsync(string message, string title = null, string okText = null, string cancelText = null, string placeholder = "", InputType inputType = InputType.Default) =>
            PromptAsync(new PromptConfig { Message = message, Title = title, OkText = okText ?? "OK", CancelText = cancelText ?? "Cancel", Placeholder = placeholder, InputType = inputType, IsCancellable = true });

        public async Task<PromptResult> PromptAsync(PromptConfig config)
        {
            var testo = await Pagina.DisplayPromptAsync(config.Title, config.Message, config.OkText, config.IsCancellable ? config.CancelText : null, config.Placeholder, -1, Tastiera(config.InputType), config.Text ?? "");
            return new PromptResult(testo != null, testo ?? "");
        }

        private static Keyboard Tastiera(InputType tipo)
        {
            switch (tipo)
            {
                case InputType.Email:
                    return Keyboard.Email;
                case InputType.Phone:
                    return Keyboard.Telephone;
                case InputType.Number:
                    return Keyboard.Numeric;
                default:
                    return Keyboard.Default;
            }
        }
    }
}
