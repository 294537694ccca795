/// <summary>
/// Base of the managers AppFacade.StartUp creates on the GameManager object.
/// </summary>
public class Manager : Base
{
}
