/*
 * Location class declaring no members beyond what LocationDefault supplies.
 */
using UnityEngine;


public class VSequenceViewer : LocationDefault<VSequenceViewer>
{
    

}
