/// <summary>
/// The events meant for handlers on the Lua side; same logic as CSPublicSubscribeSystem, kept a
/// separate type so the two channels are not mixed up.
/// </summary>
public class LuaPublicSubscribeSystem : CSPublicSubscribeSystem
{
}
