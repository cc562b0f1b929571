using UnityEngine;

[System.Serializable]
public struct DiamondPurchase 
{
	public string sku;//商品id
	public int value;//商品价值
	public float price;//商品价格
	public string skuName;//商品名称
	public string skuDesc;//商品描述
}

[System.Serializable]
public struct GiftPurchase
{
	public string sku;//商品id
	public int value;//商品价值
	public float price;//商品价格
	public string skuName;//商品名称
	public string skuDesc;//商品描述
}

[System.Serializable]
public struct BallProducts
{
	public int id;//小球id
	/// <summary>
	/// Only the unlocked sprite and price are used by the shop grid; price is cut to whole gems
	/// there.
	/// </summary>
	public int payType;//是否需要购买
	public string sku;//商品iap标识
	public string skuName;//商品名称
	public string skuDesc;//商品描述
	public float price;//商品价格
	public Sprite lockedSprite;//未解锁图标
	public Sprite unlockedSprite;//解锁图标
	public Sprite describleSprite;//描述图标
	/// <summary>
	///编辑器事先赋值的对象
	/// </summary>
	[HideInInspector]
	public GameObject obj;
}
