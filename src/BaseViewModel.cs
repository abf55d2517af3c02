using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace BrasaNix;

/// <summary>
/// Base of every page model: change notification and the page lifecycle commands that each page
/// binds through EventToCommandBehavior.
/// </summary>
public class BaseViewModel : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler PropertyChanged;

    public ICommand PageAppearingCommand => new Command(PageAppearing);

    public ICommand PageDisappearingCommand => new Command(PageDisappearing);

    public virtual void PageAppearing()
    {
    }

    public virtual void PageDisappearing()
    {
    }

    public virtual Task Initialize(object navigationData)
    {
        return Task.CompletedTask;
    }

    public void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
    {
        if (EqualityComparer<T>.Default.Equals(storage, value))
        {
            return false;
        }

        storage = value;
        OnPropertyChanged(propertyName);
        return true;
    }
}

/// <summary>
/// Page model that shows one collection; Items is never null.
/// </summary>
public class BaseCollectionViewModel<T> : BaseViewModel
{
    private System.Collections.ObjectModel.ObservableCollection<T> items = new();

    public System.Collections.ObjectModel.ObservableCollection<T> Items
    {
        get => items;
        set => SetProperty(ref items, value ?? new());
    }
}
