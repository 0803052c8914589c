/*
 * Extends WebView with a bindable string Uri property backed by UriProperty, so bindings and
 * styles can set it; it starts as null.
 */
using System;
using Xamarin.Forms;

namespace MiveVio.Core.CustomControls
{
    public class WebViewPDF : WebView
    {
        public string Uri
        {
            get { return (string)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }

        /// <summary>
        /// The registered name "Uri" must match the wrapper property, or bindings that target Uri
        /// will not reach this value.
        /// </summary>
        public static readonly BindableProperty UriProperty = BindableProperty.Create(propertyName: "Uri", returnType: typeof(string), declaringType: typeof(WebViewPDF), defaultValue: default(string));
    }
}
