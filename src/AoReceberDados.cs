/*
 * A parameterless UnityEvent subclass, giving the event its own named type.
 */
using UnityEngine;
using UnityEngine.Events;

public class AoReceberDados : UnityEvent{}
