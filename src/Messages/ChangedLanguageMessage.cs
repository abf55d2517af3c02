/*
 * Messenger payload that carries a language string through the toolkit's ValueChangedMessage.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace BrasaNix.Messages
{
    public class ChangedLanguageMessage : ValueChangedMessage<string>
    {
        public ChangedLanguageMessage(string value) : base(value)
        {
        }
    }
}
