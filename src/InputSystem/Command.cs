/*
 * Base for input commands that act on an Actor, with Execute and Stop supplied by subclasses and
 * Action set only by them.
 */
using System;

namespace InputSystem {

    public abstract class Command {

        public Command( Actor actor ) {
            this.Actor = actor;
        }

        public abstract void Execute();

        public abstract void Stop();

        public Actor Actor { get; protected set; }

        public InputAction Action { get; protected set; }
    }
}
