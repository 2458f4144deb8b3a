/// <summary>
/// Screen print channel: gameResult publishes "PrintScreen" (state, value) on it.
/// </summary>
public class WebPrint : SingletonMono<WebPrint>
{
    public CSPublicSubscribeSystem getPublicSubscribeSystem
    {
        get { return cSPublicSubscribeSystem; }
    }
}
