using System;

// Base of the events sent through EventManager; Id selects the handlers.
public abstract class BaseEventArgs : EventArgs
{
    public abstract int Id { get; }
}
