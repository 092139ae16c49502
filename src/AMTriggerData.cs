/*
 * Carries a string, int and float payload, passed with a key to AMITarget.SequenceTrigger.
 */
using UnityEngine;

public struct AMTriggerData
{
    public string valueString;
    public int valueInt;
    public float valueFloat;
}
