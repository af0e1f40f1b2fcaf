/*
 * A generic Dictionary subclass that declares no members of its own.
 */
using UnityEngine;
using System.Collections.Generic;

class MyDictionary<TKey, TValue> : Dictionary<TKey, TValue> {

}
