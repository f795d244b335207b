/// <summary>
/// Fifteen save keys numbered 0 to 14 by position; inserting one renumbers every later key.
/// </summary>
public enum SaveDataStructure {
  time_atk,
  time_atk_pass,
  time_atk_perfect,
  tap_atk,
  tap_atk_pass,
  tap_atk_perfect,
  time_best,
  time_to_atk_gold,
  time_to_atk_silver,
  tap_best,
  tap_to_atk_gold,
  tap_to_atk_silver,
  tap_to_atk_bronze,
  mic_shreds,
  replay_times,
}
