/*
 * Typed getter for MstEvolution records, adding nothing to ISettingGetter.
 */
using UnityEngine;

public class MstEvolutionGetter : ISettingGetter<MstEvolution>{
}
