/// <summary>
/// The message interface of the LuaFramework pattern: a named message with an optional body.
/// </summary>
public interface IMessage
{
    string Name { get; }

    object Body { get; set; }
}
