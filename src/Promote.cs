/*
 * Holds one promotion's data, set in the Inspector: its store product, its reward and its artwork.
 */
using System;
using UnityEngine;

[Serializable]
public class Promote
{
    public PromoteType type;
    public string productId;
    public string package;
    public RewardType rewardType;
    public float rewardValue;
    public Sprite titleSprite;
    public Sprite promoteSprite;
    public int promoteDiscount;
}
