/*
 * Reuses Wind's random-interval sprite animation unchanged, with its own inspector values.
 */
using UnityEngine;

public class Shine : Wind {
}
