/*
 * Holds the difficulty enum, numbered 0 to 2.
 */
using UnityEngine;

public class GameMainTypes {

	public enum DifficultyLevel {
		Easy = 0,
		Normal = 1,
		Hard = 2
	}
}
