/*
 * A flag set of flip axes: X is 2 and Y is 4, so both together give 6.
 */
using UnityEngine.Serialization;
using UnityEngine;

namespace Rentevex.UI.Effects {
  [System.Flags]
  public enum FlipMode {
    X = 1 << 1,
    Y = 1 << 2
  }
}
