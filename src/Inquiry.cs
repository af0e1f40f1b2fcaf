/*
 * Empty location type whose whole behavior comes from LocationDefault, typed as itself.
 */
using UnityEngine;

public class Inquiry : LocationDefault<Inquiry> {
}
