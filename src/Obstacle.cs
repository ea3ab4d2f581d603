using UnityEngine;

// Moved across the screen by BossRainmaker and BossTheStorm; it stops the player's rockets with an
// explosion, as every Collider2 does.
public class Obstacle : Collider2 {
}
