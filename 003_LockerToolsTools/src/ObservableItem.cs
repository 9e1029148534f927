using ReactiveUI;

namespace Locker.Tools.Tools
{
    /// <summary>
    /// Reactive Wrapper to Notify on change
    /// </summary>
    public class ObservableItem<T> : ReactiveObject
    {
        public T Value
        {
            get => _value;
            // Raises a change notification only when the new value differs from the current one.
            set => this.RaiseAndSetIfChanged(ref _value, value);
        }
        private T _value;
    }
}
