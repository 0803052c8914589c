// Stand-in for Xamarin.Forms (no registry serves it here): pages, navigation, the application and the device.
// Alerts have no screen here: they are recorded in StandIn.Ui.Alerts and answer as if their button were tapped.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.StandIn;

namespace Xamarin.Forms
{
    public interface INavigation
    {
        Task PushAsync(Page page);
        Task<Page> PopAsync();
        Task PopToRootAsync();
    }

    public class Page : VisualElement
    {
        public string Title { get; set; }

        public INavigation Navigation
        {
            get
            {
                for (Element e = this; e != null; e = e.Parent)
                {
                    if (e is NavigationPage navigationPage)
                        return navigationPage;
                }
                return Application.Current?.MainPage as NavigationPage;
            }
        }

        public event EventHandler Appearing;
        public event EventHandler Disappearing;

        protected virtual void OnAppearing()
        {
        }

        protected virtual void OnDisappearing()
        {
        }

        protected virtual bool OnBackButtonPressed() => false;

        public bool SendBackButtonPressed() => OnBackButtonPressed();

        public virtual void SendAppearing()
        {
            OnAppearing();
            Appearing?.Invoke(this, EventArgs.Empty);
            foreach (var e in Descendants().ToList())
                e.OnRendered();
        }

        public virtual void SendDisappearing()
        {
            OnDisappearing();
            Disappearing?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Completes at once after recording the alert, and leaves the cancel text unused; in
        /// Xamarin.Forms the task ends only when the user dismisses the dialog.
        /// </summary>
        public Task DisplayAlert(string title, string message, string cancel)
        {
            Ui.Alert(title, message);
            return Task.CompletedTask;
        }

    }

    [ContentProperty("Content")]
    public class ContentPage : Page
    {
        View content;

        public View Content
        {
            get { return content; }
            set { content = Adopt(value); }
        }

        public override IEnumerable<Element> LogicalChildren => new Element[] { content };
    }

    public class NavigationPage : Page, INavigation
    {
        readonly List<Page> stack = new List<Page>();

        public NavigationPage(Page root)
        {
            stack.Add(Adopt(root));
        }

        public Page CurrentPage => stack.Last();

        public override IEnumerable<Element> LogicalChildren => stack;

        public static void SetHasNavigationBar(BindableObject page, bool value) => page.SetAttached("NavigationPage.HasNavigationBar", value);

        public Task PushAsync(Page page)
        {
            CurrentPage.SendDisappearing();
            stack.Add(Adopt(page));
            page.SendAppearing();
            return Task.CompletedTask;
        }

        public Task<Page> PopAsync()
        {
            var page = CurrentPage;
            if (stack.Count > 1)
            {
                stack.Remove(page);
                page.SendDisappearing();
                CurrentPage.SendAppearing();
            }
            return Task.FromResult(page);
        }

        public async Task PopToRootAsync()
        {
            while (stack.Count > 1)
                await PopAsync();
        }

        public override void SendAppearing() => CurrentPage.SendAppearing();

        public override void SendDisappearing() => CurrentPage.SendDisappearing();

        protected override bool OnBackButtonPressed()
        {
            if (CurrentPage.SendBackButtonPressed())
                return true;
            if (stack.Count == 1)
                return false;
            PopAsync();
            return true;
        }
    }

    [ContentProperty("Resources")]
    public class Application : Element
    {
        Page mainPage;
        ResourceDictionary resources;

        public Application()
        {
            Current = this;
        }

        public static Application Current { get; set; }

        public ResourceDictionary Resources
        {
            get { return resources ?? (resources = new ResourceDictionary()); }
            set { resources = value; }
        }

        public Page MainPage
        {
            get { return mainPage; }
            set
            {
                mainPage = Adopt(value);
            }
        }

        protected virtual void OnStart()
        {
        }

        public void SendStart()
        {
            OnStart();
            MainPage?.SendAppearing();
        }
    }

    public static class Device
    {
        public const string Android = "Android";

        /// <summary>
        /// Fixed to Android and Phone whatever the host, where Xamarin.Forms reports the device the
        /// app runs on.
        /// </summary>
        public static string RuntimePlatform => Android;
        public static TargetIdiom Idiom => TargetIdiom.Phone;

        public static void BeginInvokeOnMainThread(Action action) => Ui.Post(action);
    }
}
