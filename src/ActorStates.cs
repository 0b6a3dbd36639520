/// <summary>
/// Who controls an Actor.
/// </summary>
public enum ActorType { Player, NPC }

/// <summary>
/// What an Actor is doing, sent to the animation.
/// </summary>
public enum CharacterAction { Idle, Walk, Jump }

/// <summary>
/// Where an Actor is looking vertically.
/// </summary>
public enum Direction { None, Up, Down }
