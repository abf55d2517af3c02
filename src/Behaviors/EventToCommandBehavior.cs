/*
 * Connects one event of a view to an ICommand. On attach it looks up the event by name through
 * reflection, builds a delegate of that event's own handler type that points at OnEvent, and
 * subscribes it. On detach it removes the same delegate. It also copies the view's BindingContext
 * into itself and keeps following later changes, so the behavior's own bindings track the view's
 * page model. EventName is read only once, at attach time.
 */
using System.Reflection;
using System.Windows.Input;

namespace BrasaNix.Behaviors;

/// <summary>
/// Runs Command when the named event of the attached view fires. The parameter is
/// CommandParameter when set, else the event's arguments. The behavior takes the view's
/// BindingContext, so bindings such as {Binding PageAppearingCommand} resolve against the page model.
/// </summary>
public class EventToCommandBehavior : Behavior<VisualElement>
{
    public static readonly BindableProperty EventNameProperty = BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior));
    public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));
    public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(EventToCommandBehavior));

    private VisualElement associatedObject;
    private EventInfo eventInfo;
    private Delegate handler;

    public string EventName
    {
        get => (string)GetValue(EventNameProperty);
        set => SetValue(EventNameProperty, value);
    }

    public ICommand Command
    {
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public object CommandParameter
    {
        get => GetValue(CommandParameterProperty);
        set => SetValue(CommandParameterProperty, value);
    }

    protected override void OnAttachedTo(VisualElement bindable)
    {
        base.OnAttachedTo(bindable);
        associatedObject = bindable;
        // Copied at once, because the view may already have its context before the behavior is
        // attached.
        BindingContext = bindable.BindingContext;
        bindable.BindingContextChanged += OnBindingContextChanged;

        // EventName must be set before attaching and must name a public event of the view's
        // runtime type.
        eventInfo = bindable.GetType().GetRuntimeEvent(EventName);
        // CreateDelegate binds the private OnEvent to this instance using the event's exact
        // delegate type, so one method serves any event whose arguments derive from EventArgs.
        handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, this, typeof(EventToCommandBehavior).GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance));
        eventInfo.AddEventHandler(bindable, handler);
    }

    protected override void OnDetachingFrom(VisualElement bindable)
    {
        // The stored handler is the same delegate instance that was added, which
        // RemoveEventHandler needs in order to find it.
        eventInfo?.RemoveEventHandler(bindable, handler);
        bindable.BindingContextChanged -= OnBindingContextChanged;
        associatedObject = null;
        base.OnDetachingFrom(bindable);
    }

    private void OnBindingContextChanged(object sender, EventArgs e)
    {
        BindingContext = associatedObject.BindingContext;
    }

    private void OnEvent(object sender, EventArgs eventArgs)
    {
        var parameter = CommandParameter ?? eventArgs;
        // Comparing with true treats a null Command like one that cannot execute.
        if (Command?.CanExecute(parameter) == true)
        {
            Command.Execute(parameter);
        }
    }
}
