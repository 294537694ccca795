/// <summary>
/// A message sent through AppFacade.SendMessageCommand to commands and registered views.
/// </summary>
public class Message : IMessage
{
    private string m_Name;
    private object m_Body;

    public Message(string name, object body)
    {
        m_Name = name;
        m_Body = body;
    }

    public string Name
    {
        get { return m_Name; }
    }

    public object Body
    {
        get { return m_Body; }
        set { m_Body = value; }
    }
}
