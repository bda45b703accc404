// Stands in for the OUYA plug-in's OuyaSDK: the device check, the controller enums, the listener
// interfaces and the store. Store requests are answered on a later frame, and unpaid: an empty
// receipt list (unless a test added a receipt) and a failed purchase.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class OuyaSDK
{
	public enum OuyaPlayer { none = 0, player1 = 1, player2 = 2, player3 = 3, player4 = 4 }

	public enum KeyEnum
	{
		BUTTON_O, BUTTON_U, BUTTON_Y, BUTTON_A, BUTTON_LB, BUTTON_RB, BUTTON_LT, BUTTON_RT,
		BUTTON_DPAD_UP, BUTTON_DPAD_DOWN, BUTTON_DPAD_LEFT, BUTTON_DPAD_RIGHT, BUTTON_SYSTEM
	}

	public enum InputAction { KeyDown, KeyUp }

	public interface IGetReceiptsListener { void OuyaGetReceiptsOnSuccess(List<Receipt> receipts); }
	public interface IPurchaseListener { void OuyaPurchaseOnFailure(int errorCode, string errorMessage); }
	public interface IMenuButtonUpListener { void OuyaMenuButtonUp(); }
	public interface IPauseListener { }
	public interface IResumeListener { }

	public class Receipt
	{
		string mIdentifier;
		public Receipt(string identifier) { mIdentifier = identifier; }
		public string getIdentifier() { return mIdentifier; }
	}

	public class Product
	{
	}

	public class Purchasable
	{
		public string productId;
		public Purchasable(string id) { productId = id; }
		public static explicit operator Purchasable(string id) { return new Purchasable(id); }
	}

	static readonly List<IGetReceiptsListener> sReceipts = new List<IGetReceiptsListener>();
	static readonly List<IPurchaseListener> sPurchase = new List<IPurchaseListener>();
	static readonly List<IMenuButtonUpListener> sMenu = new List<IMenuButtonUpListener>();
	static readonly List<string> sTestReceipts = new List<string>();

	public static bool IsOUYA()
	{
		return SystemInfo.deviceModel != null && SystemInfo.deviceModel.ToUpper().Contains("OUYA");
	}

	// The store is ready once an OuyaGameObject has started.
	public static bool isIAPInitComplete() { return OuyaGameObject.Started; }

	public static void registerGetReceiptsListener(IGetReceiptsListener l) { Add(sReceipts, l); }
	public static void unregisterGetReceiptsListener(IGetReceiptsListener l) { sReceipts.Remove(l); }
	public static void registerPurchaseListener(IPurchaseListener l) { Add(sPurchase, l); }
	public static void unregisterPurchaseListener(IPurchaseListener l) { sPurchase.Remove(l); }
	public static void registerMenuButtonUpListener(IMenuButtonUpListener l) { Add(sMenu, l); }
	public static void unregisterMenuButtonUpListener(IMenuButtonUpListener l) { sMenu.Remove(l); }
	public static void registerPauseListener(IPauseListener l) { }
	public static void unregisterPauseListener(IPauseListener l) { }
	public static void registerResumeListener(IResumeListener l) { }
	public static void unregisterResumeListener(IResumeListener l) { }

	static void Add<T>(List<T> list, T l) { if (!list.Contains(l)) list.Add(l); }

	// Calls every live listener; a copy is walked, so listeners may unregister meanwhile.
	static void Each<T>(List<T> list, Action<T> call)
	{
		foreach (T l in list.ToArray())
		{
			UnityEngine.Object o = l as UnityEngine.Object;
			if (o is null || o) call(l);
		}
	}

	public static void requestReceiptList()
	{
		List<Receipt> receipts = sTestReceipts.ConvertAll(id => new Receipt(id));
		OuyaInputManager.Later(() => Each(sReceipts, l => l.OuyaGetReceiptsOnSuccess(new List<Receipt>(receipts))));
	}

	public static void requestPurchase(Purchasable purchasable)
	{
		Debug.Log("OuyaSDK: purchase of " + purchasable.productId + " requested; no payment can be made here");
		OuyaInputManager.Later(() => Each(sPurchase, l => l.OuyaPurchaseOnFailure(-1, "The purchase was not paid.")));
	}

	// Test-only: a receipt that later receipt lists report. Nothing in the game or the start calls it.
	public static void AddTestReceipt(string identifier) { sTestReceipts.Add(identifier); }
	public static void ClearTestReceipts() { sTestReceipts.Clear(); }

	// Host hook: the system menu button was released.
	public static void HostMenuButtonUp() { Each(sMenu, l => l.OuyaMenuButtonUp()); }
}
