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
        IReadOnlyList<Page> NavigationStack { get; }
        Task PushAsync(Page page);
        Task PushAsync(Page page, bool animated);
        Task<Page> PopAsync();
        Task PopToRootAsync();
    }

    public class Page : VisualElement
    {
        public string Title { get; set; }
        public Thickness Padding { get; set; }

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

        public Task DisplayAlert(string title, string message, string cancel)
        {
            Ui.Alert(title, message);
            return Task.CompletedTask;
        }

        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            Ui.Alert(title, message);
            return Task.FromResult(true);
        }
    }

    [ContentProperty("Content")]
    public class ContentPage : Page
    {
        View content;

        public View Content
        {
            get { return content; }
            set
            {
                content = value;
                if (value != null)
                    value.Parent = this;
            }
        }

        public override IEnumerable<Element> LogicalChildren => new Element[] { content };
    }

    public class NavigationPage : Page, INavigation
    {
        readonly List<Page> stack = new List<Page>();

        public NavigationPage(Page root)
        {
            root.Parent = this;
            stack.Add(root);
        }

        public Page CurrentPage => stack.Last();
        public Page RootPage => stack[0];
        public IReadOnlyList<Page> NavigationStack => stack;

        public override IEnumerable<Element> LogicalChildren => stack;

        public static void SetHasNavigationBar(BindableObject page, bool value) => page.SetAttached("NavigationPage.HasNavigationBar", value);

        public Task PushAsync(Page page) => PushAsync(page, true);

        public Task PushAsync(Page page, bool animated)
        {
            CurrentPage.SendDisappearing();
            page.Parent = this;
            stack.Add(page);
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
                mainPage = value;
                value.Parent = this;
            }
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnSleep()
        {
        }

        protected virtual void OnResume()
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
        public const string iOS = "iOS";

        public static string RuntimePlatform => Android;
        public static TargetIdiom Idiom => TargetIdiom.Phone;

        public static void BeginInvokeOnMainThread(Action action) => Ui.Post(action);
    }
}
