// Base of the managers AppFacade.StartUp creates on the GameManager object.
public class Manager : Base
{
}
