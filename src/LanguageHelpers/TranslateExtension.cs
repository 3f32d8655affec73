using System;
using System.Globalization;
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo.LanguageHelpers
{
    /// <summary>Gives the text of a key from AppResources in the current culture, or the key itself.</summary>
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        static readonly ResourceManager ResMgr = new ResourceManager("VelbeTo.Resources.AppResources", typeof(TranslateExtension).Assembly);

        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
                return string.Empty;
            return ResMgr.GetString(Text, CultureInfo.CurrentUICulture) ?? Text;
        }
    }
}
