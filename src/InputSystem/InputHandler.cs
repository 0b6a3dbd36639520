using UnityEngine;

namespace InputSystem
{
    /// <summary>
    /// Represents an input "event"-handler for a certain InputAction corresponding to a certian KeyCode. Uses Command subclasses instances
    /// to issue Commands accordingly.
    /// </summary>
    public class InputHandler
    {
        /// <summary>
        /// Command corresponding to an InputAction that will be issued.
        /// </summary>
        Command CurrentCommand;


        /// <summary>
        /// Whether input action (and its corresponding KeyCode) has been pressed.
        /// </summary>
        public bool KeyState { get; private set; }

        /// <summary>
        /// Whether input action can be issued for this frame (useful for actions that should not repeat while key is being pressed.)
        /// </summary>
        public bool Value { get; private set; }

        public bool OneTimeOnly { get; private set; }


        public float NeededHoldTime { get; private set; }

        bool conditionTriggered = false;

        float currentHoldTime = 0f;

        public InputHandler(Command command, float holdTime = 0f, bool oneTimeOnly = false)
        {
            //General init
            CurrentCommand = command;
            KeyState = false;
            Value = false;

            //Additional init
            NeededHoldTime = holdTime;
            currentHoldTime = 0f;
            OneTimeOnly = oneTimeOnly;
            
        }
        
        public void SetHoldTime(float holdTime)
        {
            NeededHoldTime = holdTime;
        }

        public void SetOneTimeOnly(bool oneTimeOnly)
        {
            OneTimeOnly = oneTimeOnly;
        }

        public void Compute(bool keyValue)
        {
            bool issued = false;
            //Actor is currently performing action
            if(KeyState && keyValue)
            {
                currentHoldTime += Time.deltaTime;

                if(currentHoldTime > NeededHoldTime)
                {
                    if(!OneTimeOnly || (OneTimeOnly && !conditionTriggered))
                    {
                        CurrentCommand.Execute();
                        issued = true;
                        conditionTriggered = true;
                        currentHoldTime = 0f;
                    }
                }
                    
            }
            //Actor just stopped performing whichever action this InputHandler corresponds to
            else if(KeyState && !keyValue)
            {
                CurrentCommand.Stop();
                conditionTriggered = false;
                currentHoldTime = 0f;
            }

            KeyState = keyValue;

            if(OneTimeOnly)    Value = issued;
            else Value = conditionTriggered;
        }
    }
}
