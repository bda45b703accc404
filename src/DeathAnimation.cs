using System;

/// <summary>
/// Listed in GameLogic.DeathAnimations; the scripts read no member of it.
/// </summary>
[Serializable]
public class DeathAnimation {
}
