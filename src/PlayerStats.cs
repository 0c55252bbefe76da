using System;

public class PlayerStats
{
	/// <summary>
	/// 1-based; the per-character arrays are indexed by selectedChar minus one.
	/// </summary>
	public int selectedChar = 1;
	public float[] HP = new float[]{100f, 80f, 120f, 90f};
	public float[] strength = new float[]{10f, 12f, 8f, 11f};
	public int experience;
	public int finishedDungeons;

	public int[] equipmentLevels;
	public int[] gems;
	public int[] materials;

	public byte[] equippedArtefact1;
	public byte[] equippedArtefact2;
	public byte[] equippedArtefact3;
	public byte[] equippedArtefact4;
	public byte[] equippedWeapon;
	public byte[] equippedArmor;
	public byte[] equippedHelmet;
	public byte[] equippedShield;
	/// <summary>
	/// Artefact levels at artefact index minus one; 0 means locked.
	/// </summary>
	public byte[] artefacts;

	public int gold;
	public DateTime lastTreasureGeneration;
}
