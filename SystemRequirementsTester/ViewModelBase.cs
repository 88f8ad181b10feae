using System.ComponentModel;

namespace SystemRequirementsTester
{
    /// <summary>
    /// Base of the view models: raises <see cref="PropertyChanged"/> through <see cref="Notifier"/>.
    /// </summary>
    internal abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises <see cref="PropertyChanged"/> for the property of the given name.
        /// </summary>
        protected void Notifier(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
