/*
 * Parameterless void delegate type for actions that take no arguments.
 */
using UnityEngine;

public delegate void DActionDelegate();
