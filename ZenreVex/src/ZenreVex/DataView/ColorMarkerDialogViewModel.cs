/*
 * Backs a dialog that picks a color marker for one player and game type, and saves the choice only
 * when the parent window closes. The constructor reads the current marker from the provider, keeps
 * it as the starting value and builds the list of choices. After that, every assignment to
 * ColorMarker raises ColorMarkerChanged, so listeners see each pick at once. OnParentWindowClosing
 * compares the final marker with the starting one and writes it through the provider only if the
 * id differs or there was no starting marker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.Model;
using Placeholders;

namespace ZenreVex.DataView
{
    public class ColorMarkerDialogViewModel : ObservableObject, IParentWindowClosingObserver
    {
        public PlayerAliasKey Player { get; set; }

        public GameTypeProfile GameType { get; set; }

        public event Action<ColorMarker> ColorMarkerChanged;

        /// <summary>
        /// Resolved from Workflow when the instance is created; it is used both to read the
        /// starting marker and to save the final one.
        /// </summary>
        private IColorMarkersProvider ColorMarkersProvider = Workflow.Get<IColorMarkersProvider>();

        private ColorMarker initialColorMarker;

        public ColorMarkerDialogViewModel(PlayerAliasKey player, GameTypeProfile gameType, ViewState context)
        {
            Player = player;
            GameType = gameType;

            ColorMarkerResult colorMarkerResult = ColorMarkersProvider.GetMarker(player, gameType);

            if (colorMarkerResult == null)
            {
                // With no result the constructor stops here, so ColorMarker, initialColorMarker
                // and AvailableColorMarkers all stay null.
                LogSessions.Main.LogErrorUnqiue($"ColorMarker is null for {player} and gametype = {gameType}");

                return;
            }

            // When context.IsLoaded, an automated marker is shown as the empty marker; otherwise
            // the stored marker is shown. initialColorMarker copies this value, so leaving the
            // empty marker selected saves nothing on close.
            ColorMarker = colorMarkerResult.IsAutomated && context.IsLoaded
                ? ConfigColorMarkers.EmptyColorMarker
                : colorMarkerResult.ColorMarker;

            initialColorMarker = ColorMarker;

            AvailableColorMarkers = ConfigColorMarkers.I.ColorMarkers.ToList();

            if (context.IsLoaded)
            {
                AvailableColorMarkers.Add(ConfigColorMarkers.EmptyColorMarker);
            }

            // Subscribed last, so the assignment to ColorMarker above does not fire
            // ColorMarkerChanged for the starting value.
            PropertyChanged += OnPropertyChanged;
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ColorMarker))
            {
                ColorMarkerChanged?.Invoke(ColorMarker);
            }
        }

        private ColorMarker colorMarker;

        public ColorMarker ColorMarker
        {
            get => colorMarker;
            set
            {
                colorMarker = value;
                RaisePropertyChanged();
            }
        }

        public List<ColorMarker> AvailableColorMarkers { get; set; }

        public void OnParentWindowClosing()
        {
            // Saves only a changed id: a starting id of 3 and a final id of 5 is saved, while a
            // final id of 3 is not.
            if (initialColorMarker != null && ColorMarker != null && !initialColorMarker.Id.Equals(ColorMarker.Id))
            {
                ColorMarkersProvider.SetMarker(Player, ColorMarker);
            }

            // Covers a constructor that stopped early: any marker chosen afterwards is saved.
            if (initialColorMarker == null && ColorMarker != null)
            {
                ColorMarkersProvider.SetMarker(Player, ColorMarker);
            }
        }
    }
}
