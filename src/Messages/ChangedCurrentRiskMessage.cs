/*
 * Messenger payload that carries an integer risk value through the toolkit's ValueChangedMessage.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace BrasaNix.Messages
{
    public class ChangedCurrentRiskMessage : ValueChangedMessage<int>
    {
        public ChangedCurrentRiskMessage(int value) : base(value)
        {
        }
    }
}
