/*
 * Declares nothing itself; everything it offers comes from its Singleton base.
 */
using UnityEngine;


public class LevelLoaderManager : Singleton<LevelLoaderManager>

{
}
