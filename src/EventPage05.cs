/*
 * Empty location type; all behaviour comes from LocationDefault keyed on EventPage05.
 */
using UnityEngine;

public class EventPage05 : LocationDefault<EventPage05>
{
}
