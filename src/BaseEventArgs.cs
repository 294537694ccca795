using System;

/// <summary>
/// Base of the events sent through EventManager; Id selects the handlers.
/// </summary>
public abstract class BaseEventArgs : EventArgs
{
    public abstract int Id { get; }
}
