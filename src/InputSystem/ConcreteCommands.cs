using System;
using UnityEngine;

namespace InputSystem
{
    /// <summary>
    /// Command subclass containing functions to "Move Right" on instance's Actor to.
    /// </summary>
    public class RightCommand : Command
    {
        public RightCommand(Actor actor) : base(actor)
        {
            Action = InputAction.Right;
        }

        public override void Execute()
        {
            Actor.MoveRight();
        }

        public override void Stop()
        {
            Actor.Stop(Action);
        }
    }

    /// <summary>
    /// Command subclass containing functions to "Move Left" on instance's Actor.
    /// </summary>
    public class LeftCommand : Command
    {
        public LeftCommand(Actor actor) : base(actor)
        {
            Action = InputAction.Left;
        }

        public override void Execute()
        {
            Actor.MoveLeft();
        }

        public override void Stop()
        {
            Actor.Stop(Action);
        }
    }

    /// <summary>
    /// Command subclass containing functions to "Look Up" on instance's Actor.
    /// </summary>
    public class UpCommand : Command
    {
        public UpCommand(Actor actor) : base(actor)
        {
            Action = InputAction.Up;
        }

        public override void Execute()
        {
            Actor.LookUp();
        }

        public override void Stop()
        {
            Actor.Stop(Action);
        }
    }

    /// <summary>
    /// Command subclass containing functions to "Look Down" on instance's Actor.
    /// </summary>
    public class DownCommand : Command
    {
        public DownCommand(Actor actor) : base(actor)
        {
            Action = InputAction.Down;
        }

        public override void Execute()
        {
            Actor.LookDown();
        }

        public override void Stop()
        {
            Actor.Stop(Action);
        }
    }

    /// <summary>
    /// Command subclass containing functions to "Interact" with the nearest interactable object on Actor object.
    /// </summary>
    public class InteractCommand : Command
    {
        public InteractCommand(Actor actor) : base(actor)
        {
            Action = InputAction.Interact;
        }

        public override void Execute()
        {
            Actor.Interact();
        }

        public override void Stop()
        {
            //Do nothing
        }
    }

    /// <summary>
    /// Command subclass containing functions to "Shoot" on instance's Actor.
    /// </summary>
    public class ShootCommand : Command
    {
        public ShootCommand(Actor actor) : base(actor)
        {
            Action = InputAction.Shoot;
        }

        public override void Execute()
        {
            Actor.Shoot();
        }

        public override void Stop()
        {
            //Do nothing
        }
    }

    /// <summary>
    /// Command subclass containing functions to "Jump" on instance's Actor.
    /// </summary>
    public class JumpCommand : Command
    {
        public JumpCommand(Actor actor) : base(actor)
        {
            Action = InputAction.Jump;
        }

        public override void Execute()
        {
            Actor.Jump();
        }

        public override void Stop()
        {
            //Do nothing
        }
    }

    /// <summary>
    /// Class that generates new Command instances, encapsulating the logic behind "creating new object from command".
    /// </summary>
    public class CommandFactory
    {
        public CommandFactory()
        {
        }

        /// <summary>
        /// Create a new Command instance for a given InputAction with a given Actor.
        /// </summary>
        /// <param name="actor">Actor for which this Command will be issued.</param>
        /// <param name="ia">InputAction this Command corresponds to.</param>
        /// <returns></returns>
        public Command CreateNewCommand(Actor actor, InputAction ia)
        {
            switch(ia)
            {
                case InputAction.Right:
                    return new RightCommand(actor);

                case InputAction.Left:
                    return new LeftCommand(actor);

                case InputAction.Up:
                    return new UpCommand(actor);

                case InputAction.Down:
                    return new DownCommand(actor);

                case InputAction.Jump:
                    return new JumpCommand(actor);

                case InputAction.Interact:
                    return new InteractCommand(actor);

                case InputAction.Shoot:
                    return new ShootCommand(actor);

                default:

                    Debug.Log("ERROR in CommandFactory: New Command impossible with Actor " + actor.gameObject.name + " with InputAction " + ia);
                    return null;
            }
        }
    }
}
