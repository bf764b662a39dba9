using UnityEngine;

/// <summary>
/// Counts the accepted quest events by id: monster kinds 0 to 4, 255 a gel3 pickup, 256 the
/// rival's death.
/// </summary>
public static class quest
{
	public static int[] num_acept = new int[257];

	public static void QuestAcept(int id)
	{
		num_acept[id]++;
	}
}
