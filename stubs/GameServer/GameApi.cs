// Stand-in for the game server (part of the game server stand-in): the requests of the game's
// NetScript, routed by path (version/, time/, event/, person/, bonus/, message/, item/, payment/)
// and mode, answered as NetScript reads them. Not the real server.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json.Nodes;

public static class GameApi
{
	// Item and play-counter keys of add_count/sub_count and person_data.
	static readonly string[] sItemKeys = { "lock_item", "heal_item", "attack_item", "muteki_item", "time_item" };
	static readonly string[] sCountKeys = { "single_count", "vs_count", "challenge_count", "onedari_count", "vs_win_count" };
	static readonly string[] sNames = { "version", "time", "event", "person", "bonus", "message", "item", "payment" };

	static readonly object sLock = new object();
	static PersonStore sStore;

	public static void Init()
	{
		sStore = PersonStore.Load(Settings.DataDir);
	}

	/// <summary>The request name for a path, its last folder under any other ("/version/", "/api/person/", ...), else null.</summary>
	public static string NameOf(string path)
	{
		string p = path.Trim('/');
		p = p.Substring(p.LastIndexOf('/') + 1);
		return (Array.IndexOf(sNames, p) >= 0) ? p : null;
	}

	/// <summary>The JSON reply to request name with the query fields q.</summary>
	public static string Handle(string name, Dictionary<string, string> q)
	{
		lock (sLock) {
			JsonObject r = new JsonObject();
			r["maintenance_code"] = Settings.Maintenance;
			bool ok = false;
			switch (name) {
			case "version": ok = Version(q, r); break;
			case "time":
				r["time"] = DateTime.UtcNow.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
				ok = true;
				break;
			case "event": ok = Event(q, r); break;
			case "person": ok = PersonRequest(q, r); break;
			case "bonus": ok = Bonus(q, r); break;
			case "message":
				r["Notice_URL"] = Settings.Url("notice.html?language=" + Arg(q, "language"));
				ok = true;
				break;
			case "item": ok = ItemList(r); break;
			case "payment": ok = Payment(q); break;
			}
			r["result"] = ok;
			return r.ToJsonString();
		}
	}

	static string Arg(Dictionary<string, string> q, string key)
	{
		string v;
		return q.TryGetValue(key, out v) ? v : string.Empty;
	}

	static int IntArg(Dictionary<string, string> q, string key)
	{
		int v;
		return int.TryParse(Arg(q, key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0;
	}

	// version/ mode=check: false when the client is older than the current version.
	static bool Version(Dictionary<string, string> q, JsonObject r)
	{
		JsonObject app = new JsonObject();
		app["BASE_URL"] = Settings.Url("api/");
		r["Application"] = app;
		JsonObject patch = new JsonObject();
		patch["DL_URL"] = Settings.Url("dl/");
		patch["version"] = Settings.DLVersion;
		r["Patch"] = patch;
		return CompareVersion(Arg(q, "version"), Settings.Version) >= 0;
	}

	static int CompareVersion(string a, string b)
	{
		string[] pa = a.Split('.');
		string[] pb = b.Split('.');
		for (int i = 0; i < Math.Max(pa.Length, pb.Length); i++) {
			int x = 0;
			int y = 0;
			if (i < pa.Length) int.TryParse(pa[i], out x);
			if (i < pb.Length) int.TryParse(pb[i], out y);
			if (x != y) {
				return (x < y) ? -1 : 1;
			}
		}
		return 0;
	}

	// person/: new, show, add_count, sub_count, icon, restore.
	static bool PersonRequest(Dictionary<string, string> q, JsonObject r)
	{
		string mode = Arg(q, "mode");
		if (mode == "new") {
			Person n = sStore.Create(Arg(q, "platform"), Arg(q, "location"));
			sStore.Save();
			r["person_id"] = n.id;
			return true;
		}
		if (mode == "restore") {
			Person from = sStore.FindByCode(Arg(q, "secret_code"));
			int to = IntArg(q, "person_id");
			if (from == null || to <= 0) {
				return false;
			}
			if (from.id != to) {
				sStore.Move(from, to);
				sStore.Save();
			}
			return true;
		}
		Person p = sStore.Find(Arg(q, "person_id"));
		if (p == null) {
			return false;
		}
		switch (mode) {
		case "show":
			r["person_data"] = PersonData(p);
			return true;
		case "add_count":
			AddCount(p, q);
			break;
		case "sub_count":
			foreach (string k in sItemKeys) {
				if (q.ContainsKey(k)) p.Add(k, -IntArg(q, k));
			}
			if (q.ContainsKey("action_point")) p.action_point = IntArg(q, "action_point");
			break;
		case "icon":
			p.icon_name = Arg(q, "icon_name");
			break;
		default:
			return false;
		}
		sStore.Save();
		return true;
	}

	static JsonObject PersonData(Person p)
	{
		JsonObject d = new JsonObject();
		d["secret_code"] = p.secret_code;
		d["advertise_flag"] = p.Get("advertise_flag");
		foreach (string k in sItemKeys) d[k] = p.Get(k);
		foreach (string k in sCountKeys) d[k] = p.Get(k);
		d["vs_get"] = p.vs_get;
		d["challenge_stage"] = p.challenge_stage;
		d["challenge_ex"] = p.challenge_ex;
		d["challenge_boss"] = p.challenge_boss;
		d["event_stage"] = p.event_stage;
		d["character_unlock"] = p.CharacterUnlock();
		return d;
	}

	// add_count: items and play counters are deltas; vs_get, stages, action_point absolute;
	// character_item lists fighters gained; restore=<0|1> (after payment/) credits the goods.
	static void AddCount(Person p, Dictionary<string, string> q)
	{
		foreach (string k in sItemKeys) {
			if (q.ContainsKey(k)) p.Add(k, IntArg(q, k));
		}
		foreach (string k in sCountKeys) {
			if (q.ContainsKey(k)) p.Add(k, IntArg(q, k));
		}
		if (Arg(q, "vs_get").IndexOf(',') > 0) p.vs_get = Arg(q, "vs_get");
		uint u;
		if (uint.TryParse(Arg(q, "challenge_stage"), out u)) p.challenge_stage = u;
		if (uint.TryParse(Arg(q, "event_stage"), out u)) p.event_stage = u;
		if (Arg(q, "challenge_boss").Length > 0) p.challenge_boss = Arg(q, "challenge_boss");
		if (Arg(q, "challenge_ex").Length > 0) p.challenge_ex = Arg(q, "challenge_ex");
		if (q.ContainsKey("action_point")) p.action_point = IntArg(q, "action_point");
		foreach (string c in Arg(q, "character_item").Split(',')) {
			int no;
			if (int.TryParse(c, out no)) p.SetCharacter(no);
		}
		if (q.ContainsKey("restore") && p.pending_product.Length > 0) {
			JsonObject item = FindProduct(p.pending_product);
			if (item != null) Credit(p, item);
			p.pending_product = string.Empty;
		}
	}

	// bonus/ mode=login: count_up true on the first login of a UTC day.
	static bool Bonus(Dictionary<string, string> q, JsonObject r)
	{
		Person p = sStore.Find(Arg(q, "person_id"));
		if (p == null) {
			return false;
		}
		string today = DateTime.UtcNow.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
		bool first = (p.last_login != today);
		if (first) {
			p.last_login = today;
			sStore.Save();
		}
		r["count_up"] = first;
		return true;
	}

	// The shop list file: {"Item_List":[{item_id, product_id, icon_name, kind, price, goods}]}.
	static JsonArray ShopItems()
	{
		string path = Path.Combine(AppContext.BaseDirectory, "data", "shop.json");
		JsonObject o = File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)) as JsonObject : null;
		return (o != null) ? o["Item_List"] as JsonArray : null;
	}

	static bool ItemList(JsonObject r)
	{
		JsonArray items = ShopItems();
		if (items == null) {
			return false;
		}
		JsonArray list = new JsonArray();
		foreach (JsonNode n in items) {
			JsonObject e = new JsonObject();
			foreach (string k in new string[] { "item_id", "product_id", "icon_name", "kind", "price" }) {
				e[k] = (n[k] != null) ? n[k].DeepClone() : null;
			}
			list.Add(e);
		}
		r["Item_List"] = list;
		return true;
	}

	// A shop entry by product id: the shop's product_id, or the store's id ending in "." + it.
	static JsonObject FindProduct(string productId)
	{
		JsonArray items = ShopItems();
		if (items == null || string.IsNullOrEmpty(productId)) {
			return null;
		}
		string id = productId.ToLowerInvariant();
		foreach (JsonNode n in items) {
			string pid = ((string)n["product_id"] ?? string.Empty).ToLowerInvariant();
			if (pid.Length > 0 && (id == pid || id.EndsWith("." + pid, StringComparison.Ordinal))) {
				return n as JsonObject;
			}
		}
		return null;
	}

	// Goods: item keys are added, advertise_flag is set, "character" gives that fighter.
	static void Credit(Person p, JsonObject item)
	{
		JsonObject goods = item["goods"] as JsonObject;
		if (goods == null) {
			return;
		}
		foreach (KeyValuePair<string, JsonNode> g in goods) {
			int v = (int)g.Value;
			if (g.Key == "character") {
				p.SetCharacter(v);
			} else if (g.Key == "advertise_flag") {
				p.counts[g.Key] = v;
			} else {
				p.Add(g.Key, v);
			}
		}
	}

	// payment/ mode=check: the receipt (purchase JSON) must be a paid purchase of a shop product
	// with a signature; the product is then pending until add_count with restore credits it.
	static bool Payment(Dictionary<string, string> q)
	{
		Person p = sStore.Find(Arg(q, "person_id"));
		if (p == null || Arg(q, "signature").Length == 0) {
			return false;
		}
		JsonObject receipt;
		try {
			receipt = JsonNode.Parse(Arg(q, "receipt")) as JsonObject;
		} catch (System.Text.Json.JsonException) {
			return false;
		}
		if (receipt == null || receipt["purchaseState"] == null || (int)receipt["purchaseState"] != 0
			|| receipt["orderId"] == null) {
			return false;
		}
		JsonObject item = FindProduct((string)receipt["productId"]);
		if (item == null) {
			return false;
		}
		p.pending_product = (string)item["product_id"];
		sStore.Save();
		return true;
	}

	// The event file, $GAME_SERVER_DATA/event.json, or null when there is none:
	// {"Event_List":[...], "Mass_Detail":{"<mass_id>":{...}}, "Character_Detail":{"<mass_id>":{...}}}.
	static JsonObject EventFile()
	{
		string path = Path.Combine(Settings.DataDir, "event.json");
		return File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)) as JsonObject : null;
	}

	// event/: list, mass_detail, battle_start, battle_win.
	static bool Event(Dictionary<string, string> q, JsonObject r)
	{
		JsonObject ev = EventFile();
		JsonArray events = (ev != null) ? ev["Event_List"] as JsonArray : null;
		string mode = Arg(q, "mode");
		if (mode == "list") {
			JsonArray list = new JsonArray();
			if (events != null) {
				string loc = Arg(q, "location");
				foreach (JsonNode n in events) {
					JsonObject e = n.DeepClone() as JsonObject;
					// A title or body may be given per location: {"ID": "...", "US": "..."}.
					foreach (string k in new string[] { "event_title", "event_body" }) {
						if (e[k] is JsonObject) e[k] = (e[k][loc] ?? e[k]["US"])?.DeepClone();
					}
					list.Add(e);
				}
			}
			r["Event_List"] = list;
			return true;
		}
		if (events == null || events.Count == 0) {
			return false;
		}
		if (mode == "mass_detail" || mode == "battle_start") {
			// A mass the event file lists; the keys its entry leaves out take these defaults.
			int mass = IntArg(q, "mass_id");
			string key = (mode == "mass_detail") ? "Mass_Detail" : "Character_Detail";
			JsonObject given = (ev[key] as JsonObject)?[mass.ToString()] as JsonObject;
			if (given == null) {
				return false;
			}
			JsonObject d = new JsonObject();
			if (mode == "mass_detail") {
				d["mass_id"] = mass;
				d["use_action_point"] = 1;
				d["use_event_item"] = 0;
				d["clear_conditions"] = 0;
				d["clear_parameters"] = 0;
				d["time_limit"] = 99;
			} else {
				d["character_id"] = mass;
				d["character_type"] = 0;
				d["character_ai"] = 0;
				d["character_hp"] = 100;
				d["character_atk"] = 100;
				d["character_def"] = 100;
				d["character_speed"] = 100;
				d["character_difficulty"] = 2;
			}
			foreach (KeyValuePair<string, JsonNode> g in given) d[g.Key] = g.Value?.DeepClone();
			r[key] = d;
			return true;
		}
		if (mode == "battle_win") {
			// The event enemy by its character_id (the mass id unless its entry gives one); the prize its
			// entry names in Item_Detail (the item keys, character_item) goes to the person.
			Person p = sStore.Find(Arg(q, "person_id"));
			if (p == null) {
				return false;
			}
			JsonObject prize = null;
			foreach (KeyValuePair<string, JsonNode> c in (ev["Character_Detail"] as JsonObject) ?? new JsonObject()) {
				if (((int?)c.Value["character_id"] ?? int.Parse(c.Key)) == IntArg(q, "character_id")) {
					prize = c.Value["Item_Detail"] as JsonObject;
				}
			}
			if (prize != null) {
				foreach (string k in sItemKeys) {
					if (prize[k] != null) p.Add(k, (int)prize[k]);
				}
				if (prize["character_item"] != null) p.SetCharacter((int)prize["character_item"]);
				sStore.Save();
			}
			r["Item_Detail"] = (prize != null) ? prize.DeepClone() : (JsonNode)false;
			return true;
		}
		return false;
	}
}
