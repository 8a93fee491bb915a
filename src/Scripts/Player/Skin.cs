/*
 * Serializable set of four sprites, optionally flagged as a social media reward.
 */
using UnityEngine;

[System.Serializable]
public class Skin {
    public Sprite Kafa;
    public Sprite Govde;
    public Sprite Boynuz;
    public Sprite Kuyruk;

	public bool isSocialReward = false;
	public SocialMedias socialMedia;
}
