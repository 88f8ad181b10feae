using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DRATAVIO.Logger;

namespace SystemRequirementsTester
{
    /// <summary>
    /// Offers the languages whose names the resources hold; choosing one switches the resources to
    /// it and raises "SelectedCulture".
    /// </summary>
    internal class CultureSelectorViewModel : ViewModelBase
    {
        private static readonly Dictionary<string, string> Languages = new Dictionary<string, string>
            {
                { "en", Properties.Resources.ResourceNames.english },
                { "de", Properties.Resources.ResourceNames.german },
                { "fr", Properties.Resources.ResourceNames.french },
                { "es", Properties.Resources.ResourceNames.spanish },
                { "it", Properties.Resources.ResourceNames.italian },
                { "nl", Properties.Resources.ResourceNames.dutch },
                { "zh-CN", Properties.Resources.ResourceNames.chinese },
                { "ja", Properties.Resources.ResourceNames.japanese },
                { "ko", Properties.Resources.ResourceNames.korean }
            };

        private CultureInfo _selectedCulture;
        /// <summary>
        /// The <see cref="CultureSelectorView"/>, held as an object so that this class loads where
        /// WPF is missing.
        /// </summary>
        private object _view;

        public CultureSelectorViewModel()
        {
            // Each language is named in itself, so the list reads the same in every language.
            Cultures = Languages.ToDictionary(l => new CultureInfo(l.Key),
                                              l => Properties.Resources.ResourceManager.GetString(l.Value, new CultureInfo(l.Key)));
            _selectedCulture = Cultures.Keys.FirstOrDefault(c => c.TwoLetterISOLanguageName == CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                               ?? Cultures.Keys.First();
        }

        public Dictionary<CultureInfo, string> Cultures { get; private set; }

        public CultureInfo SelectedCulture
        {
            get { return _selectedCulture; }
            set
            {
                _selectedCulture = value;
                Properties.Resources.Culture = value;
                Log.Info(LogCategories.Localization, "Selected culture {0}", value);
                Notifier("SelectedCulture");
            }
        }

        /// <summary>
        /// The view is created when first asked for, on the UI thread.
        /// </summary>
        public CultureSelectorView View
        {
            get { return (CultureSelectorView)(_view ?? (_view = new CultureSelectorView { DataContext = this })); }
        }
    }
}
