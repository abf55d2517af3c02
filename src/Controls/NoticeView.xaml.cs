/*
 * Hosts a notice model, a command and that command's parameter as bindable properties, and binds
 * its own content to itself so the inner markup can read them. TryExecuteCommand runs the bound
 * command with the parameter only if one is set and it can execute.
 */
using BrasaNix.Models;
using System.Windows.Input;
using BrasaNix.Resources.Translations;

namespace BrasaNix.Controls;

public partial class NoticeView
{
    public static readonly BindableProperty NoticeProperty =
        BindableProperty.Create(
            nameof(Notice),
            typeof(NoticeModel),
            typeof(NoticeView)
        );

    public static readonly BindableProperty CommandProperty =
        BindableProperty.Create(
            nameof(Command),
            typeof(ICommand),
            typeof(NoticeView)
        );

    public static readonly BindableProperty CommandParameterProperty =
        BindableProperty.Create(
            nameof(CommandParameter),
            typeof(object),
            typeof(NoticeView)
        );

    public ICommand Command
    {
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public object CommandParameter
    {
        // If no parameter was bound this returns null despite the operator, so CanExecute and
        // Execute then receive null.
        get => GetValue(CommandParameterProperty)!;
        set => SetValue(CommandParameterProperty, value);
    }

    public NoticeModel Notice
    {
        get => (NoticeModel)GetValue(NoticeProperty);
        set => SetValue(NoticeProperty, value);
    }

    public NoticeView()
    {
        InitializeComponent();

        // Must follow InitializeComponent, which creates Content; pointing it at this control
        // makes inner bindings resolve against Notice and Command instead of the inherited page
        // context.
        Content.BindingContext = this;
    }

    public void TryExecuteCommand()
    {
        // With no command bound, invoking this is a silent no-op rather than an error.
        if (Command is null)
            return;

        if (Command.CanExecute(CommandParameter))
            Command.Execute(CommandParameter);
    }
}
