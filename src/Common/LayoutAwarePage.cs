using System.Collections.Generic;
using Windows.Foundation.Collections;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace BingMapsGeolocationTemplate.Common
{
    /// <summary>
    /// Base page: gives the page a view model that its bindings follow, and a back handler.
    /// </summary>
    public class LayoutAwarePage : Page
    {
        public static readonly DependencyProperty DefaultViewModelProperty =
            DependencyProperty.Register("DefaultViewModel", typeof(IObservableMap<string, object>),
            typeof(LayoutAwarePage), null);

        public LayoutAwarePage()
        {
            this.DefaultViewModel = new ObservableDictionary();
        }

        /// <summary>
        /// The page's view model; the XAML binds its keys, such as Groups and Items.
        /// </summary>
        public IObservableMap<string, object> DefaultViewModel
        {
            get
            {
                return this.GetValue(DefaultViewModelProperty) as IObservableMap<string, object>;
            }

            set
            {
                this.SetValue(DefaultViewModelProperty, value);
            }
        }

        /// <summary>
        /// Goes back in the Frame, where there is a page to go back to.
        /// </summary>
        protected virtual void GoBack(object sender, RoutedEventArgs e)
        {
            if (this.Frame != null && this.Frame.CanGoBack) this.Frame.GoBack();
        }

        /// <summary>
        /// A dictionary that tells its bindings when a key is added, set, removed or cleared.
        /// </summary>
        private class ObservableDictionary : Dictionary<string, object>, IObservableMap<string, object>
        {
            public event MapChangedEventHandler<string, object> MapChanged;

            public new object this[string key]
            {
                get
                {
                    return base[key];
                }

                set
                {
                    CollectionChange change = this.ContainsKey(key) ? CollectionChange.ItemChanged : CollectionChange.ItemInserted;
                    base[key] = value;
                    this.OnMapChanged(change, key);
                }
            }

            public new void Add(string key, object value)
            {
                base.Add(key, value);
                this.OnMapChanged(CollectionChange.ItemInserted, key);
            }

            public new bool Remove(string key)
            {
                if (!base.Remove(key)) return false;
                this.OnMapChanged(CollectionChange.ItemRemoved, key);
                return true;
            }

            public new void Clear()
            {
                base.Clear();
                this.OnMapChanged(CollectionChange.Reset, null);
            }

            private void OnMapChanged(CollectionChange change, string key)
            {
                var handler = this.MapChanged;
                if (handler != null) handler(this, new MapChangedEventArgs(change, key));
            }
        }

        private class MapChangedEventArgs : IMapChangedEventArgs<string>
        {
            public MapChangedEventArgs(CollectionChange change, string key)
            {
                this.CollectionChange = change;
                this.Key = key;
            }

            public CollectionChange CollectionChange { get; private set; }
            public string Key { get; private set; }
        }
    }
}
