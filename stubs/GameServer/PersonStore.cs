// Stand-in for the game server (part of the game server stand-in): per-person state kept in one
// file, persons.json, under the state directory. Not the real server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

public class Person
{
	// Starter fighters 0, 14, 15 and 19 (word 0 = 573441).
	public const uint cSTARTERS = (1u << 0) | (1u << 14) | (1u << 15) | (1u << 19);

	public int id;
	public string secret_code = string.Empty;
	public string platform = string.Empty;
	public string location = string.Empty;
	// lock_item, heal_item, attack_item, muteki_item, time_item, advertise_flag and the play
	// counters single_count, vs_count, challenge_count, onedari_count, vs_win_count.
	public Dictionary<string, int> counts = new Dictionary<string, int>();
	public string vs_get = "0,0,0,0";
	public uint challenge_stage = 1;
	public string challenge_ex = "0";
	public string challenge_boss = "0";
	public uint event_stage = 1;
	public uint[] characters = new uint[] { cSTARTERS, 0, 0, 0 };
	public int action_point = 5;
	public string icon_name = string.Empty;
	// UTC day (yyyy-MM-dd) of the last counted login.
	public string last_login = string.Empty;
	// Shop product_id whose receipt passed payment/ and whose goods are not yet credited.
	public string pending_product = string.Empty;

	public int Get(string key)
	{
		int v;
		return counts.TryGetValue(key, out v) ? v : 0;
	}

	public void Add(string key, int delta)
	{
		counts[key] = Math.Max(0, Get(key) + delta);
	}

	public void SetCharacter(int no)
	{
		if (no >= 0 && no < 128) {
			characters[no >> 5] |= 1u << (no & 31);
		}
	}

	/// <summary>The four words as 128 '0'/'1' characters, word 3 first (word 0 last).</summary>
	public string CharacterUnlock()
	{
		string s = string.Empty;
		for (int w = 3; w >= 0; w--) {
			s += Convert.ToString((long)characters[w], 2).PadLeft(32, '0');
		}
		return s;
	}
}

public class PersonStore
{
	public int next_id = 1;
	public Dictionary<int, Person> persons = new Dictionary<int, Person>();

	static readonly JsonSerializerOptions sOptions = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
	static readonly Random sRandom = new Random();
	const string cCODE_CHARS = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";

	string mPath;

	public static PersonStore Load(string dir)
	{
		string path = Path.Combine(dir, "persons.json");
		PersonStore s = null;
		if (File.Exists(path)) {
			s = JsonSerializer.Deserialize<PersonStore>(File.ReadAllText(path), sOptions);
		}
		if (s == null) {
			s = new PersonStore();
		}
		s.mPath = path;
		return s;
	}

	public void Save()
	{
		Directory.CreateDirectory(Path.GetDirectoryName(mPath));
		string tmp = mPath + ".tmp";
		File.WriteAllText(tmp, JsonSerializer.Serialize(this, sOptions));
		File.Move(tmp, mPath, true);
	}

	public Person Find(string id)
	{
		int no;
		Person p;
		if (id != null && int.TryParse(id, out no) && persons.TryGetValue(no, out p)) {
			return p;
		}
		return null;
	}

	public Person FindByCode(string code)
	{
		foreach (Person p in persons.Values) {
			if (string.Equals(p.secret_code, code, StringComparison.OrdinalIgnoreCase)) {
				return p;
			}
		}
		return null;
	}

	public Person Create(string platform, string location)
	{
		Person p = new Person();
		p.id = next_id++;
		p.platform = platform ?? string.Empty;
		p.location = location ?? string.Empty;
		do {
			char[] c = new char[10];
			for (int i = 0; i < c.Length; i++) {
				c[i] = cCODE_CHARS[sRandom.Next(cCODE_CHARS.Length)];
			}
			p.secret_code = new string(c);
		} while (FindByCode(p.secret_code) != null);
		persons[p.id] = p;
		return p;
	}

	/// <summary>Moves the person p onto the id no (the id it had is freed).</summary>
	public void Move(Person p, int no)
	{
		persons.Remove(p.id);
		persons.Remove(no);
		p.id = no;
		persons[no] = p;
		if (next_id <= no) {
			next_id = no + 1;
		}
	}
}
