/*
 * Game save model holding level records, characters, unlocked colors and character parts, and the
 * coin total. SaveData serializes itself through ISerializable, writing each list as an array
 * under a fixed key and rebuilding the lists from those keys on load. Lookup helpers find levels
 * by number and unlocked items by value. The unlock helpers skip duplicates, so each part or color
 * is stored once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

[Serializable()]
public class Level {
	public int score;
	public int maxScore;
	public int coins;
	public int maxCoins;
	public float time;
	public int levelNumber;
	public bool isNew;
	public bool isLocked;
	
	/// <summary>
	/// Formats minutes, seconds and tenths, each padded to two digits: 75.36 seconds gives
	/// 01:15:03.
	/// </summary>
	public string displayTime {
		get {
			float minutes = Mathf.Floor(time / 60);
			float seconds = Mathf.Floor(time % 60);
			float fraction = Mathf.Floor((time * 10) % 10);

			return String.Format ("{0:00}:{1:00}:{2:00}", minutes, seconds, fraction);
		}
	}		


}

[Serializable()]
public class UnlockedColor
{
	public float r;
	public float g;
	public float b;
	
	/// <summary>
	/// Only r, g and b are stored, so the color reads back with alpha 1.
	/// </summary>
	public Color color {
		get {
			return new Color(r, g, b);
			
		} set {
			r = value.r;
			g = value.g;
			b = value.b;
		}
	}
}

[Serializable()]
public class UnlockedCharacterPart
{
	public int type;
	public int index;
}

[Serializable()]
public class Character
{
	public int headIndex;
	public int bottomIndex;

	public float r;
	public float g;
	public float b;
	
	public string name;
	
	/// <summary>
	/// Uses the same rgb-only storage as UnlockedColor, so alpha reads back as 1.
	/// </summary>
	public Color color {
		get {
			return new Color(r, g, b);
			
		} set {
			r = value.r;
			g = value.g;
			b = value.b;
		}
	}
	
}

[Serializable()]
public class SaveData : ISerializable
{
	/// <summary>
	/// A level counts as unlocked when its record has isLocked false; level 1 needs no record.
	/// </summary>
	public List<Level> levels;
	public List<Character> characters;
	public List<UnlockedColor> unlockedColors;
    public List<UnlockedCharacterPart> unlockedCharacterParts;
	public int totalCoins;
	
	public SaveData ()
	{
		levels = new List<Level>();
		characters = new List<Character>();
		unlockedColors = new List<UnlockedColor>();
		unlockedCharacterParts = new List<UnlockedCharacterPart>();
	}
	
	/// <summary>
	/// An entry that an older save lacks reads as an empty list, or totalCoins as 0; any other
	/// failure leaves later fields unset.
	/// </summary>
	public SaveData (SerializationInfo info, StreamingContext ctxt)
	{
		try {
			Level[] levelsArray = (Level[])GetValueOrNull(info, "levels", typeof(Level[]));
			if (levelsArray != null) {
				levels = new List<Level>(levelsArray);
			} else {
				levels = new List<Level>();
			}
			
			Character[] charactersArray = (Character[])GetValueOrNull(info, "characters", typeof(Character[]));
			if (charactersArray != null) {
				characters = new List<Character>(charactersArray);
			} else {
				characters = new List<Character>();
			}
			
			UnlockedCharacterPart[] unlockedCharacterPartArray = (UnlockedCharacterPart[])GetValueOrNull(info, "unlockedCharacterParts", typeof(UnlockedCharacterPart[]));
			if (unlockedCharacterPartArray != null) {
				unlockedCharacterParts = new List<UnlockedCharacterPart>(unlockedCharacterPartArray);
			} else {
				unlockedCharacterParts = new List<UnlockedCharacterPart>();
			}
			
			UnlockedColor[] unlockedColorArray = (UnlockedColor[])GetValueOrNull(info, "unlockedColors", typeof(UnlockedColor[]));
			if (unlockedColorArray != null) {
				unlockedColors = new List<UnlockedColor>(unlockedColorArray);
			} else {
				unlockedColors = new List<UnlockedColor>();
			}
			
			totalCoins = (int)info.GetValue("totalCoins", typeof(int));
		} catch {
			
		}
	}
	
	/// <summary>
	/// A key missing from the save throws SerializationException, which this method turns into
	/// null.
	/// </summary>
	static object GetValueOrNull(SerializationInfo info, string name, Type type) {
		try {
			return info.GetValue(name, type);
		} catch (SerializationException) {
			return null;
		}
	}
	
	/// <summary>
	/// The first entry is the player's character; when the list is empty, a new default one is
	/// added.
	/// </summary>
	public Character getOrCreateCharacter() {
		Character characterReturn = null;
		
		if(characters.Count > 0)
		{
			characterReturn = characters[0];
		}
		else
		{
			characterReturn = new Character();
			this.characters.Add(characterReturn);
		}
		
		return characterReturn;
		
	}
	
	/// <summary>
	/// Null while no character exists, unlike getOrCreateCharacter.
	/// </summary>
	public Character character {
		get {
			Character characterReturn = null;
			if(characters.Count > 0)
			{
				characterReturn = characters[0];
			}
			return characterReturn;
		}
	}
	
	public bool HasUnLockedCharacterIndex (int type, int idx) {
        return unlockedCharacterParts.Find(i => i.type == type && i.index == idx) != null;
    }
	
    public void UnlockCharacterIndex (int type, int idx) {
		if(HasUnLockedCharacterIndex(type, idx))
		{
			return;
		}
		
		UnlockedCharacterPart unlockedCharacterPart = new UnlockedCharacterPart();
		
		unlockedCharacterPart.index = idx;
		unlockedCharacterPart.type = type;
		
		unlockedCharacterParts.Add(unlockedCharacterPart);
	}
    public bool HasUnLockedColor (Color color) {
        // Compares with Color equality, so a color whose alpha differs from 1 does not match a
        // stored entry.
        return unlockedColors.Find(i => i.color == color) != null;
    }

    public void UnlockColor (Color color) {
		if(HasUnLockedColor(color))
		{
			return;
		}
		
		UnlockedColor unlockedColor = new UnlockedColor();
		
		unlockedColor.color = color;
		
		unlockedColors.Add(unlockedColor);
	}
	
	public bool HasUnLockedLevel(int levelNumber) {
		if (levelNumber == 1)
		{
			return true;
		}
		Level level = levels.Find(i => i.levelNumber == levelNumber);
		return level != null ? (!level.isLocked) : false;
	}

	public Level GetLevelForNumber(int number) {
		Level level = levels.Find(i => i.levelNumber == number);
		return level;
	}
	
	
	/// <summary>
	/// A new record has default fields, including isLocked false, so creating one makes that level
	/// unlocked.
	/// </summary>
	public Level GetOrCreateLevelForNumber(int number) {
		Level level = GetLevelForNumber(number);
		if (level == null)
		{
			level = new Level();
			level.levelNumber = number;
			levels.Add(level);
		}
		
		return level;
	}
	
	/// <summary>
	/// These keys must match the ones read by the deserializing constructor.
	/// </summary>
	public void GetObjectData (SerializationInfo info, StreamingContext ctxt)
	{
		info.AddValue("levels", levels.ToArray());
		info.AddValue("characters", characters.ToArray());
		info.AddValue("unlockedColors", unlockedColors.ToArray());
		info.AddValue("unlockedCharacterParts", unlockedCharacterParts.ToArray());
		info.AddValue("totalCoins", totalCoins);
	}
}
