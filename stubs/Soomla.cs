// Stand-in for the Soomla SDK: KeyValueStorage saved to a file in persistentDataPath, and a Store with no billing connected.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace Soomla
{
	public class KeyValueStorage
	{
		const string FileName = "keyvaluestorage.txt";

		static Dictionary<string, string> values = null;
		static string loadedFrom = null;

		public static string GetValue(string key)
		{
			string val;
			if (Values().TryGetValue(key, out val))
				return val;
			return null;
		}

		public static void SetValue(string key, string val)
		{
			Values()[key] = val ?? "";
			Write();
		}

		public static void DeleteKeyValue(string key)
		{
			if (Values().Remove(key))
				Write();
		}

		// Test hook: drops the cache, so the next use reads the file again (as after a restart).
		public static void Reload()
		{
			values = null;
			loadedFrom = null;
		}

		static string Folder()
		{
			return Application.persistentDataPath ?? "";
		}

		static Dictionary<string, string> Values()
		{
			string folder = Folder();
			if (values == null || loadedFrom != folder)
			{
				values = new Dictionary<string, string>();
				loadedFrom = folder;
				string path = Path.Combine(folder, FileName);
				if (File.Exists(path))
				{
					foreach (string line in File.ReadAllText(path, Encoding.UTF8).Split('\n'))
					{
						int tab = line.IndexOf('\t');
						if (tab < 0)
							continue;
						values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
					}
				}
			}
			return values;
		}

		// One pair a line: escaped key, a tab, escaped value.
		static void Write()
		{
			string folder = Folder();
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, string> pair in values)
				text.Append(Escape(pair.Key)).Append('\t').Append(Escape(pair.Value)).Append('\n');
			if (folder != "")
				Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, FileName), text.ToString(), new UTF8Encoding(false));
		}

		static string Escape(string s)
		{
			StringBuilder sb = new StringBuilder();
			foreach (char c in s)
			{
				switch (c)
				{
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default: sb.Append(c); break;
				}
			}
			return sb.ToString();
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					i++;
					switch (s[i])
					{
						case 'n': sb.Append('\n'); break;
						case 'r': sb.Append('\r'); break;
						case 't': sb.Append('\t'); break;
						default: sb.Append(s[i]); break;
					}
				}
				else
				{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}
	}
}

namespace Soomla.Store
{
	public interface IStoreAssets
	{
	}

	public abstract class VirtualItem
	{
		public string ID;

		protected VirtualItem(string name, string description, string itemId)
		{
			ID = itemId;
		}
	}

	public abstract class PurchasableVirtualItem : VirtualItem
	{
		protected PurchasableVirtualItem(string name, string description, string itemId)
			: base(name, description, itemId)
		{
		}
	}

	public class VirtualGood : PurchasableVirtualItem
	{
		public VirtualGood(string name, string description, string itemId)
			: base(name, description, itemId)
		{
		}
	}

	public class MarketItem
	{
		public string ProductId;
		public string MarketPriceAndCurrency;

		public MarketItem(string productId, string price)
		{
			ProductId = productId;
			MarketPriceAndCurrency = price;
		}
	}

	public class SoomlaStore
	{
		/// <summary>
		/// storeAssets is ignored, so no items are registered, and the initialized event is raised
		/// before this returns; the Soomla store builds its items from these assets.
		/// </summary>
		public static bool Initialize(IStoreAssets storeAssets)
		{
			if (StoreEvents.OnSoomlaStoreInitialized != null)
				StoreEvents.OnSoomlaStoreInitialized();
			return true;
		}

		// No billing service on this machine: nothing to connect.
		public static void StartIabServiceInBg()
		{
		}

		public static void StopIabServiceInBg()
		{
		}
	}

	public class StoreEvents : MonoBehaviour
	{
		public static Action OnSoomlaStoreInitialized = null;
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = null;
		public static Action<PurchasableVirtualItem> OnMarketRefund = null;
		public static Action<List<MarketItem>> OnMarketItemsRefreshFinished = null;
	}

	public class StoreInventory
	{
		static Dictionary<string, int> balances = new Dictionary<string, int>();

		// Test hook: the product id of the last BuyItem call.
		public static string LastRequestedItemId = null;

		public static int GetItemBalance(string itemId)
		{
			int balance;
			if (balances.TryGetValue(itemId, out balance))
				return balance;
			return 0;
		}

		// No store is connected: nothing is paid and no purchase event is raised.
		public static void BuyItem(string itemId)
		{
			LastRequestedItemId = itemId;
			Debug.Log("Store: no store connected, purchase of " + itemId + " not made");
		}

		public static void TakeItem(string itemId, int amount)
		{
			balances[itemId] = Math.Max(0, GetItemBalance(itemId) - amount);
		}

		// Test hook: gives a balance, as a store restore would.
		public static void GiveItem(string itemId, int amount)
		{
			balances[itemId] = GetItemBalance(itemId) + amount;
		}
	}
}
