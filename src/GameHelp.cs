/*
 * Holds shared static integers that any code can read or change; each starts at zero except
 * EnergyType.
 */
using UnityEngine;

public class GameHelp {
	
	/// <summary>
	/// Static values persist across scene loads until overwritten.
	/// </summary>
	public static int EnergyType = 1;
	
	public static int attAudio1 = 0;
	public static int attAudio2 = 0;
	public static int attAudio3 = 0;
	public static int attAudio4 = 0;
	public static int attAudio5 = 0;

    public static int medAudio1 = 0;
    public static int medAudio2 = 0;
    public static int medAudio3 = 0;
    public static int medAudio4 = 0;

    public static int Blink1 = 0;
    public static int Language = 0;
	
}
