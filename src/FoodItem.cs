/*
 * Holds the sprites that get recoloured when food is eaten.
 */
using UnityEngine;

public class FoodItem : MonoBehaviour {
    public SpriteRenderer[] sprites;
}
