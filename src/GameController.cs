/// <summary>
/// Game-wide services: msg shows short messages to the player.
/// </summary>
public static class GameController
{
    public static readonly MessageBox msg = new MessageBox();

    public class MessageBox
    {
        /// <summary>Shows text; there is no message view, so it goes to the log.</summary>
        public void showMsg(string text)
        {
            LogUtil.debug(text);
        }
    }
}
