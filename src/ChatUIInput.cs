/// <summary>
/// The text field of the chat, gift-code and phone panels.
/// </summary>
public class ChatUIInput : UIInput
{
}
