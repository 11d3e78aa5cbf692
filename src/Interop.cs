/*
 * Raises static show-ad and preload-ad events with a null sender, and does nothing when no handler
 * is subscribed.
 */
using System;

public static class Interop {

  public static event EventHandler showAdHandler, preloadAdHandler;

  public static void ShowInterAd() {
    if (showAdHandler != null)
      showAdHandler (null, EventArgs.Empty);
  }

  public static void PreloadAd() {
    if (preloadAdHandler != null)
      preloadAdHandler (null, EventArgs.Empty);
  }
}
