// Stands in for the Game of Whales SDK (GameOfWhales, SpecialOffer, Gow): calls are written to the
// console; there are no special offers (unless a test sets testOffers) and no pushes. Gow.Init
// initialises the store stand-in.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class GameOfWhales : MonoBehaviour
{
	private static GameOfWhales _instance;

	// Set only by tests: the special offer on a product id.
	public static readonly Dictionary<string, SpecialOffer> testOffers = new Dictionary<string, SpecialOffer>();

	public static GameOfWhales Instance
	{
		get
		{
			if (_instance == null)
			{
				var go = new GameObject("GameOfWhales");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<GameOfWhales>();
			}
			return _instance;
		}
	}

	public event Action<SpecialOffer> OnSpecialOfferAppeared;
	public event Action<SpecialOffer> OnSpecialOfferedDisappeared;
	public event Action<SpecialOffer, string, string, string> OnPushDelivered;

	private void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
		}
	}

	public SpecialOffer GetSpecialOffer(string productId)
	{
		SpecialOffer offer;
		return testOffers.TryGetValue(productId, out offer) ? offer : null;
	}

	public void InAppPurchased(string sku, float price, string currency, string transactionID, string receipt)
	{
		Debug.Log("GameOfWhales: in-app purchased " + sku + " " + price + " " + currency + " " + transactionID);
	}

	public void Acquire(string currency, int amount, string sku, long number, string place)
	{
		Debug.Log("GameOfWhales: acquire " + amount + " " + currency + " for " + number + " " + sku + " at " + place);
	}

	public void Consume(string currency, int amount, string sku, long number, string place)
	{
		Debug.Log("GameOfWhales: consume " + amount + " " + currency + " for " + number + " " + sku + " at " + place);
	}

	public void Profile(IDictionary<string, object> parameters)
	{
		Debug.Log("GameOfWhales: profile " + string.Join(", ", parameters));
	}

	public void PushReacted(string campaignId)
	{
		Debug.Log("GameOfWhales: push reacted " + campaignId);
	}
}

public class SpecialOffer
{
	public DateTime finishedAt;
	public float countFactor = 1f;
	public string payload;

	public bool HasCountFactor()
	{
		return countFactor != 1f;
	}
}

public static class Gow
{
	public static void Init(ConfigurationBuilder builder, IStoreListener listener)
	{
		UnityPurchasing.Initialize(listener, builder);
	}
}
