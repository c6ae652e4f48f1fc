/// <summary>
/// Helmet hues including WHITE; the component enum names the three RGB tank channels.
/// </summary>
public enum HelmetColor { RED, GREEN, BLUE, CYAN, YELLOW, MAGENTA, WHITE }
public enum HelmetColorComponent { RED, GREEN, BLUE }
