using System.Collections.Generic;
using UnityEngine;

namespace InputSystem
{
    [RequireComponent(typeof(Actor))]
    public class InputReceiver : MonoBehaviour
    {
        Dictionary<InputAction, InputHandler> inputHandlers = new Dictionary<InputAction, InputHandler>();

        /// <summary>
        /// The Actor (character) this InputReceiver instance is controlling.
        /// </summary>
        public Actor CurrentActor { get; private set; }


        void Start()
        {
            CurrentActor = GetComponent<Actor>();
            ClearDictionary();
            FillDictionary();
        }

        /// <summary>
        /// Checks input mapping between InputActions available to current character and their assigned keys, checks which ones are pressed and performs relevant
        /// changes to input state.
        /// </summary>
        public void HandleInput()
        {
            foreach(InputAction ia in inputHandlers.Keys)
            {
                KeyCode code = InputConfiguration.GetKeyCode(ia);
                bool keyPressed = Input.GetKey(code);

                inputHandlers[ia].Compute(keyPressed);
            }
        }

        void ClearDictionary()
        {
            if(inputHandlers.Count > 0)     inputHandlers.Clear();
        }

        /// <summary>
        /// Fill dictionary with InputAction-InputHandler mapping using thre CommandFactory class instance in order to produce Commands according to current Actor.
        /// </summary>
        void FillDictionary()
        {
            CommandFactory commandFactory = new CommandFactory();
            
            int numberOfActions = 7; //Number of InputActions available for the prototype.
            for(int i=0; i<numberOfActions; i++)
            {
                InputAction ia = (InputAction)i;

                //Let the InputHandler respond to this Command once per key press for these actions
                bool oneTimeOnly = (ia == InputAction.Left || ia == InputAction.Right) ? false : true;

                float holdTime = (ia == InputAction.Down || ia == InputAction.Up) ? 1f : 0f;

                Command comm = commandFactory.CreateNewCommand(CurrentActor, ia);
                InputHandler ih = new InputHandler(comm, holdTime, oneTimeOnly);
                inputHandlers.Add(ia, ih);
            }
        }
    }
}
