/*
 * Singleton component that holds the list of wave text assets.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelData : Singleton<LevelData> {

	public List<TextAsset> Waves = new List<TextAsset>();

}
