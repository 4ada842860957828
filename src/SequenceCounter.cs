/*
 * Runs a sequence puzzle over its direct children: plates numbered by their sequence field must be
 * touched in ascending order. Any other child is treated as a gate that opens on completion. Awake
 * registers and dims every plate, lights the lowest one and shows the remaining count on all
 * plates. SequenceProgress, called by the lit plate, dims it, lowers the count, moves to the next
 * existing number and sends that plate's time to the timer UI, raising SequenceComplete when none
 * remain.
 */
using System.Collections.Generic;
using UnityEngine;

public class SequenceCounter : MonoBehaviour
{
    Dictionary<int, SequencePlate> SequencePlates;
    int sequenceCount;
    int currentSequence;

    int counterID;

    delegate void SequenceCountReflectFunction(Sprite CountSprite);
    delegate void SequenceCompleteFunction();

    private event SequenceCountReflectFunction SequenceCountReflect;
    private event SequenceCompleteFunction SequenceComplete;

    public Sprite[] CountSprites;
    
    public TextAnchor alignmentType = TextAnchor.UpperCenter;
    void Awake()
    {
        SequencePlates = new Dictionary<int, SequencePlate>();
        // Starts at the maximum so the first plate found always becomes the minimum.
        currentSequence = int.MaxValue;
        
        counterID = GetInstanceID();

        HashSet<int> sequenceSet = new HashSet<int>();
        SequencePlate CurrentPlate;
        for (int i = 0; i < transform.childCount; i++)
        {
            CurrentPlate = transform.GetChild(i).gameObject.GetComponent<SequencePlate>();
            if(CurrentPlate == null)
            {
                SequenceComplete += transform.GetChild(i).gameObject.GetComponent<SequenceGate>().SequenceCompleteNotice;
            }
            else
            {
                // Plates are set up here rather than in their own Awake, so their renderer is
                // ready before SequenceOffNotice below.
                CurrentPlate.RpAwake();

                SequencePlates.Add(CurrentPlate.sequence, CurrentPlate);
                SequenceCountReflect += CurrentPlate.SequenceCountReflect;

                if (CurrentPlate.sequence < currentSequence)
                {
                    currentSequence = CurrentPlate.sequence;
                }

                CurrentPlate.SequenceOn = false;
                CurrentPlate.SequenceOffNotice();

                if (sequenceSet.Contains(CurrentPlate.sequence))
                {
                    Debug.Log("Current sequence already assigned");
                }
                sequenceSet.Add(CurrentPlate.sequence);
            }
        }

        sequenceCount = SequencePlates.Count;
        if(sequenceCount > 8)
        {
            Debug.Log("Sequence count overflow");
        }

        SequencePlates[currentSequence].SequenceOn = true;
        SequencePlates[currentSequence].SequenceOnNotice();
        SequencePlates[currentSequence].StartIndicate();

        // CountSprites is indexed by the number of plates left, so it needs at least sequenceCount
        // + 1 entries.
        SequenceCountReflect(CountSprites[sequenceCount]);
    }

    public void SequenceProgress()
    {
        if(TimerUISystem.ActiveAll)
        {
            UISystem.Component.EventOperation(UISystem.Type.Notification, NotificationUISystem.NotificationType.AllTimerActive);
            return;
        }

        SequencePlates[currentSequence].SequenceOn = false;
        SequencePlates[currentSequence].SequenceOffNotice();

        SequenceCountReflect(CountSprites[--sequenceCount]);

        if (sequenceCount <= 0)
        {
            SequenceComplete();

            UISystem.Component.EventOperation(UISystem.Type.Timer, counterID, 0, alignmentType);
            return;
        }

        // Numbers need not be consecutive. With plates 2, 5 and 9, touching 2 moves on to 5 and
        // leaves a count of 2. Touching 5 moves on to 9, which gets the finish color as the last
        // plate.
        while (!SequencePlates.ContainsKey(++currentSequence)) { }
        SequencePlates[currentSequence].SequenceOn = true;
        SequencePlates[currentSequence].SequenceOnNotice();
        if(sequenceCount == 1)
        {
            SequencePlates[currentSequence].FinishIndicate();
        }
        UISystem.Component.EventOperation(UISystem.Type.Timer, counterID, SequencePlates[currentSequence].maxSequenceOnCount, alignmentType);
    }
}
