/*
 * Enumerates three sound identifiers, numbered 0, 1 and 2 by declaration order.
 */
using UnityEngine;

public enum SoundCock {
	Kich,
	Hit,
	Gagay
}
