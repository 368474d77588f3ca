/*
 * Tracks a fixed sequence of five import steps as StateNode objects, plus a cursor pointing at the
 * current one. The constructor builds one node per StepEnum value, placed at the list index equal
 * to that value, and then gives each node the list of all the other nodes. The navigation methods
 * move the cursor by one, to either end or to a given index, and ignore any move that would leave
 * the list. ResetRemainingStepValues clears the Value of every node after a given position.
 */
using System;
using System.Collections.Generic;
using BriveTor.ASM.Utilities;

namespace BriveTor.ASM.Import
{
    class ImportSteps
    {
        public enum StepEnum
        {
            Select              = 0,
            Import              = 1,
            Analyse             = 2,
            Process             = 3,
            View                = 4
        }

        /// <summary>
        /// Index into _steps of the current step. It starts at 0, so CurrentStep is the Select node
        /// until the cursor is moved.
        /// </summary>
        private int _currentStep;
        private List<StateNode> _steps;
 
        #region properties
        
        public List<StateNode> SequentialSteps
        {
            get
            {
                return _steps;
            }
        }
        private int CurrentStepIndex
        {
            get
            {
                return _currentStep;
            }
            set
            {
                _currentStep = value;
            }
        }

        public StateNode CurrentStep
        {
            get
            {
                return SequentialSteps[CurrentStepIndex];
            }
        }
        public StateNode FirstStep
        {
            get
            {
                return SequentialSteps[0];
            }
        }

        public StateNode LastStep
        {
            get
            {
                return SequentialSteps[SequentialSteps.Count - 1];
            }
        }

        #endregion
        
        public ImportSteps()
        {
            // Capacity comes from the enum's member count, five here. Each Insert below uses an
            // index equal to the list's current count, so every node's position matches its
            // StepEnum value. Inserting out of this order would throw, because Insert rejects an
            // index above Count.
            _steps = new List<StateNode>(Enum.GetValues(typeof(StepEnum)).Length);
            SequentialSteps.Insert((int) StepEnum.Select,  new StateNode(StateNode.StatusEnum.Off, false));
            SequentialSteps.Insert((int) StepEnum.Import,  new StateNode(StateNode.StatusEnum.Off, false));
            SequentialSteps.Insert((int) StepEnum.Analyse, new StateNode(StateNode.StatusEnum.Off, false));
            SequentialSteps.Insert((int) StepEnum.Process, new StateNode(StateNode.StatusEnum.Off, false));
            SequentialSteps.Insert((int) StepEnum.View,    new StateNode(StateNode.StatusEnum.Off, false));
            
            // Runs only after all five nodes exist, so each node's connected list holds the other
            // four.
            foreach (StateNode node in SequentialSteps)
            {
                node.ConnectedNodes = GetConnectedNodes(node);
            }
        }
        /// <summary>
        /// Gets a list of all the stages that are not the given stage.
        /// </summary>
        public List<StateNode> GetConnectedNodes(StateNode currentNode)
        {
            // Keeps every node for which Equals with currentNode is false, in list order. A node
            // that is not in the list gets all five back.
            List<StateNode> connectedNodes = new List<StateNode>();
            
            foreach (StateNode node in SequentialSteps)
            {
                if (!node.Equals(currentNode))
                {
                    connectedNodes.Add(node);
                }
            }
            
            return connectedNodes;
        }

        /// <summary>
        /// Clears Value only on the steps after startIndex, not at it: startIndex 1 clears the
        /// Analyse, Process and View nodes. The last index clears nothing, and an out-of-range
        /// index does nothing.
        /// </summary>
        public void ResetRemainingStepValues(int startIndex)
        {
            if (startIndex >= 0 && startIndex < SequentialSteps.Count )
            {
                for (int i = startIndex + 1; i < SequentialSteps.Count; i++)
                {
                    SequentialSteps[i].Value = false;
                }
            }
        }

        /// <summary>
        /// Move to the next step.
        /// </summary>
        public bool StepForward()
        {
            // Returns false and leaves the cursor unchanged when it is already on the last step.
            bool moved = false;
            if (CurrentStepIndex < SequentialSteps.Count - 1)
            {
                CurrentStepIndex += 1;
                moved = true;
            }
            return moved;
        }
        /// <summary>
        /// Move to the previous step
        /// </summary>
        public bool StepBackward()
        {
            bool moved = false;
            if (CurrentStepIndex > 0)
            {
                CurrentStepIndex -= 1;
                moved = true;
            }
            return moved;
        }
        /// <summary>
        /// Step to the first step
        /// </summary>
        public void StepToFirst()
        {
            StepToStep(0);
        }
        /// <summary>
        /// Step to the last step
        /// </summary>
        public void StepToLast()
        {
            StepToStep(SequentialSteps.Count - 1);
        }
        /// <summary>
        /// Step to a specified step
        /// </summary>
        public void StepToStep(int index)
        {
            // Indexes outside 0 to Count - 1 are ignored without error, so the cursor keeps
            // pointing at an existing node.
            if ((index > -1) && (index < SequentialSteps.Count))
            {
                CurrentStepIndex = index;
            }
        }
        /// <summary>
        /// Indicates if it is the last step.
        /// </summary>
        public bool IsLastStep(StateNode currentStep)
        {
            // Only the node at the final position matches. Any other node, or one not taken from
            // this list, gives false.
            return (currentStep == LastStep);
        }
        /// <summary>
        /// Indicates if it is the first step.
        /// </summary>
        public bool IsFirstStep(StateNode currentStep)
        {
            return (currentStep == FirstStep);
        }
    }
}
