using System.Collections.Generic;
using TalreLin.School.Activities.CardLine.Card.Bundles;
using TalreLin.School.Activities.CardLine.Card.Model;
using TalreLin.School.Activities.CardLine.Card.View;
using TalreLin.School.Activities.CardLine.Card.View.Deck;
using TalreLin.School.Activities.CardLine.Card.View.Thumbnails;
using TalreLin.School.Activities.CardLine.CardLine;
using TalreLin.School.Activities.CardLine.Game;
using TalreLin.School.Activities.CardLine.Game.Level.View;
using TalreLin.School.Activities.CardLine.Quiz;
using TalreLin.School.Activities.CardLine.Settings;
using TalreLin.School.Activities.CardLine.View.Heart;
using TalreLin.School.Activities.CardLine.View.Timer;
using TalreLin.School.Activities.CardBlitz_Quiz;
using TalreLin.School.Activities.Calligraphy_Quiz.Scripts;
using TalreLin.School.Activities.GeometryTransformation_Sandbox;
using TalreLin.School.Activities._Quarantine.Template;
using TalreLin.School.Core.Activities;
using TalreLin.School.Core.Activities.Quiz.Views;
using TalreLin.School.Core.Menus.ErrorFeedback;
using TalreLin.School.Core.Menus.SuccessfulFeedback;
using TalreLin.School.Stickers.Views.Movable;
using TalreLin.School.Core.Tools.BitmapDrawing.Scripts;
using TalreLin.School.Core.Valuables.Scripts;
using TalreLin.School.Utilities.Touchables;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;

namespace Player
{
    /// <summary>The scenes of the activities Calligraphy, CardBlitz, CardLine and GeometryTransformation.</summary>
    public static partial class Scenes
    {
        private static void RegisterActivitiesA()
        {
            SceneTable.Register("ScGeometryTransformation_Sandbox", SymmetrySandbox);
            SceneTable.Register("ScCardLine", CardLineQuiz);
            SceneTable.Register("ScCalligraphy_Quiz", CalligraphyQuiz);
            SceneTable.Register("ScCardBlitz_Quiz", CardBlitzQuiz);
            SceneTable.Register("ScCardLineGame", CardLineLevelGame);
        }

        /// <summary>The symmetry drawing, in the profile's context: the drawing (a 256 x 256 bitmap on Drawing, 8 x 8 units at
        /// the centre), the pen buttons (Canvas/Pens/Pen0 large grid squares, Pen1 small grid squares, Pen2 thin strokes), the
        /// symmetry buttons (Canvas/Symmetries/NAME, in SymmetryType.Type's order) and the overlay showing the pen's grid and
        /// the symmetry's axes.</summary>
        private static void SymmetrySandbox(Scene scene)
        {
            var context = new GameObject("SceneContext");
            Camera();
            Transform canvas = Canvas();
            HomeButton(canvas);

            var area = new GameObject("Drawing").AddComponent<MeshRenderer>();
            area.transform.localScale = new Vector3(8, 8, 1);
            area.gameObject.AddComponent<BoxCollider>();
            var detector = area.gameObject.AddComponent<DragClickDetector>();
            var drawingArea = Set(area.gameObject.AddComponent<BitmapDrawingAreaMeshRenderer>(), "areaRenderer", area);
            var draw = area.gameObject.AddComponent<SymmetryDraw>();
            Set(Set(draw, "dragClickDetector", detector), "drawingArea", drawingArea);

            var pen = new GameObject("Pens", typeof(RectTransform)).AddComponent<SymmetryPen>();
            pen.transform.SetParent(canvas);
            for (int i = 0; i < 3; i++)
            {
                int index = i;
                Button("Pen" + i, pen.transform).onClick.AddListener(() => pen.SetCurrentPen(index));
            }
            var type = new GameObject("Symmetries", typeof(RectTransform)).AddComponent<SymmetryType>();
            type.transform.SetParent(canvas);
            foreach (SymmetryType.Type value in System.Enum.GetValues(typeof(SymmetryType.Type)))
            {
                Button(value.ToString(), type.transform).onClick.AddListener(() => type.SetCurrentType((int)value));
            }
            var overlay = new GameObject("Overlay").AddComponent<SymmetryOverlay>();
            foreach (string field in new[] { "m_Grid0", "m_Grid1", "m_Axe0", "m_Axe1", "m_Axe2", "m_Axe3", "m_Axe4", "m_Axe5", "m_Axe6" })
            {
                var renderer = new GameObject(field.Substring(2)).AddComponent<MeshRenderer>();
                renderer.transform.SetParent(overlay.transform);
                Set(overlay, field, renderer);
            }

            Set(context.AddComponent<SymmetryDrawInstaller>(), "symmetryDraw", draw);
            context.AddComponent<SceneContext>().ParentContractNames = new List<string> { "Profile" };
        }
    
        /// <summary>The calligraphy quiz (CalligraphyQuiz) on its stored config (Year3/LD/Gym_Calligraphy_Quiz_Default), as its prefab holds
        /// it: the cards' container (Canvas/Cards, over the canvas), where each level's deck is dealt (a tracing card
        /// Cards/Card, its draw area Card/Draw(Clone) with the tutor trail TutorTrailBis at the start of the number and the
        /// finger trail FingerTrailBis), the walls' container (Canvas/Walls) and the prefabs of the draw area and of the
        /// walls' counting box.</summary>
        private static void CalligraphyQuiz(Scene scene)
        {
            CalligraphyQuiz quiz = QuizFrame<CalligraphyQuiz>("Gym_Calligraphy_Quiz", out Transform canvas);
            foreach (string name in new[] { "Cards", "Walls" })
            {
                var area = new GameObject(name, typeof(RectTransform)).GetComponent<RectTransform>();
                area.SetParent(canvas, false);
                area.anchorMin = Vector2.zero;
                area.anchorMax = Vector2.one;
                Set(quiz, "m_" + name, area);
            }
            GameObject prefabs = Prefabs();
            var draw = new GameObject("Draw", typeof(RectTransform)).AddComponent<NbrDrawMgr>();
            draw.transform.SetParent(prefabs.transform, false);
            foreach (string trail in new[] { "TutorTrailBis", "FingerTrailBis" })
            {
                new GameObject(trail, typeof(RectTransform)).AddComponent<ParticleSystem>().transform.SetParent(draw.transform, false);
            }
            var box = new GameObject("ValuableContainer").AddComponent<ValuableContainer>();
            box.gameObject.AddComponent<BoxCollider>();
            box.gameObject.AddComponent<Dragable>();
            box.transform.SetParent(prefabs.transform);
            Set(Set(quiz, "m_DrawPrefab", draw.gameObject), "m_ValuableContainerPrefab", box.gameObject);
        }

        /// <summary>The card blitz quiz's curtain step, in the profile's context: the quiz (CardBlitz) runs in its
        /// action queue the curtain's wait for a click (one released at least half a second after the start), then lifts the
        /// curtain (Canvas/Curtain).</summary>
        private static void CardBlitzQuiz(Scene scene)
        {
            new GameObject("SceneContext").AddComponent<SceneContext>().ParentContractNames = new List<string> { "Profile" };
            Camera();
            Transform canvas = Canvas();
            HomeButton(canvas);
            var curtain = Image("Curtain", canvas).gameObject;
            var blitz = new GameObject("CardBlitz").AddComponent<CardBlitzQuiz>();
            Set(Set(Set(blitz, "activityName", "Gym_CardBlitz_Quiz"), "activityType", ActivityType.Quiz), "m_Curtain", curtain);
        }

        /// <summary>The card line quiz, in the profile's context: the card line (CardLineBoard) run by the quiz with its default
        /// config (its stored one), its timer, star bar, end feedback and error feedback.</summary>
        private static void CardLineQuiz(Scene scene)
        {
            var context = new GameObject("SceneContext");
            Camera();
            Transform canvas = Canvas();
            HomeButton(canvas);
            CardLineManager cardLine = CardLineBoard(context);

            var starBar = new GameObject("StarBar").AddComponent<ActivityQuizStarBarView>();
            Set(starBar, "m_MarkSpot", new List<GameObject> { Sprite("Mark1", starBar.transform), Sprite("Mark2", starBar.transform), Sprite("Mark3", starBar.transform) });
            var error = new GameObject("ErrorNotifier").AddComponent<ErrorNotifier>();
            Set(error, "errorClip", Resources.Load<AudioClip>("Sounds/Error"));
            var appGameBase = new GameObject("AppGameBase").AddComponent<AppGameBase>();
            appGameBase.m_ConfNav = new GameObject("ConfigNavigation").AddComponent<ActivityQuizConfigNavigationView>();
            appGameBase.m_ConfNav.transform.SetParent(canvas);

            var quiz = new GameObject("CardLineQuiz").AddComponent<CardLineQuiz>();
            Set(quiz, "activityName", "Gym_CardLine_Quiz");
            Set(quiz, "activityType", ActivityType.Quiz);
            Set(quiz, "m_DefaultConfig", StoredConfig("Gym_CardLine_Quiz"));
            Set(quiz, "m_StarBar", starBar);
            Set(quiz, "m_AppGB", appGameBase);
            Set(quiz, "canvasQuizPopup", canvas.GetComponent<UnityEngine.Canvas>());
            Set(quiz, "cardLine", cardLine);
            var timer = new GameObject("Timer").AddComponent<TimerView>();
            timer.transform.SetParent(canvas);
            Set(quiz, "timer", timer);
            Set(quiz, "animEnd", new GameObject("FeedbackPlayer").AddComponent<FeedbackPlayer>());

            var home = canvas.Find("ButtonHome").GetComponent<TalreLin.Zenject.SceneContextHierarchy.SceneContextMonoLoader>();
            context.AddComponent<ZenjectBinding>().Components = new Component[] { starBar, error, home };
            context.AddComponent<SceneContext>().ParentContractNames = new List<string> { "Profile" };
        }

        /// <summary>The card line's level game, in the profile's context: the card line (CardLineBoard) run level after level
        /// (CardLine/CardLineSettings), its hearts (Canvas/Hearts, one per life) and its level number (Canvas/Level).</summary>
        private static void CardLineLevelGame(Scene scene)
        {
            var context = new GameObject("SceneContext");
            Camera();
            Transform canvas = Canvas();
            HomeButton(canvas);
            CardLineManager cardLine = CardLineBoard(context);

            var hearts = new GameObject("Hearts", typeof(RectTransform)).AddComponent<HeartCounterView>();
            hearts.transform.SetParent(canvas);
            var heart = new GameObject("Heart", typeof(RectTransform)).AddComponent<HeartView>();
            heart.transform.SetParent(Prefabs().transform);
            Set(hearts, "heartViewPrefab", heart);
            var level = new GameObject("LevelView").AddComponent<LevelViewSystem>();
            Set(level, "levelText", Label("Level", canvas));
            var game = new GameObject("CardLineGame").AddComponent<CardLineGame>();
            Set(Set(Set(game, "cardLine", cardLine), "hearts", hearts), "levelView", level);

            context.AddComponent<SceneContext>().ParentContractNames = new List<string> { "Profile" };
        }

        /// <summary>The card line, as its prefab holds it: its installers (the settings asset CardLine/CardLineSettings, the card
        /// manager with the generated bundles, the card views) on the context, and on a world-space board the line
        /// (Board/GameDeck, 1.5 units above the centre) and the hand (Board/PlayerDeck, 2.5 below), their deck manager (a card
        /// of the hand dropped near the line is proposed there), the board icon and the card line manager. A card (a copy of
        /// Prefabs/Card) is dragged by its Movable and shows its value in its Verification text.</summary>
        private static CardLineManager CardLineBoard(GameObject context)
        {
            var settings = Resources.Load<CardLineSettings>("CardLine/CardLineSettings");
            settings.cardViewManagerSettings.cardViewPrefab = CardViewPrefab(Prefabs().transform);
            Set(context.AddComponent<CardLineSettingsInstaller>(), "settings", settings);
            context.AddComponent<CardManagerInstaller>();
            context.AddComponent<CustomCardBundlesInstaller>();
            Set(context.AddComponent<CardViewManagerInstaller>(), "installSettings", false);

            var board = new GameObject("Board", typeof(RectTransform)).AddComponent<UnityEngine.Canvas>();
            board.renderMode = RenderMode.WorldSpace;
            board.worldCamera = UnityEngine.Camera.main;
            board.gameObject.AddComponent<GraphicRaycaster>();
            var view = board.gameObject.AddComponent<CardLineViewManager>();
            var decks = board.gameObject.AddComponent<CardDeckManager>();
            var gameDeck = new GameObject("GameDeck", typeof(RectTransform)).AddComponent<CardDeck>();
            gameDeck.transform.SetParent(board.transform);
            gameDeck.transform.position = new Vector3(0, 1.5f, 0);
            var playerDeck = new GameObject("PlayerDeck", typeof(RectTransform)).AddComponent<CardDeck>();
            playerDeck.transform.SetParent(board.transform);
            playerDeck.transform.position = new Vector3(0, -2.5f, 0);
            Set(Set(Set(view, "cardDeckManager", decks), "gameDeck", gameDeck), "playerDeck", playerDeck);
            Set(view, "boardIcon", Image("BoardIcon", board.transform));
            var cardLine = board.gameObject.AddComponent<CardLineManager>();
            Set(cardLine, "viewManager", view);
            return cardLine;
        }

        private static CardView CardViewPrefab(Transform parent)
        {
            var card = new GameObject("Card", typeof(RectTransform)).AddComponent<Image>().gameObject.AddComponent<CardView>();
            card.transform.SetParent(parent);
            ((RectTransform)card.transform).sizeDelta = new Vector2(1.5f, 2f);
            Set(card, "movable", card.gameObject.AddComponent<Movable>());
            var thumbnails = new GameObject("Thumbnail", typeof(RectTransform));
            thumbnails.transform.SetParent(card.transform);
            Set(card, "thumbnailContainer", thumbnails.transform);
            var text = new GameObject("Text", typeof(RectTransform)).AddComponent<CardTextThumbnail>();
            text.transform.SetParent(thumbnails.transform);
            Set(text, "text", Label("Label", text.transform));
            Set(card, "textThumbnail", text);
            var image = new GameObject("Image", typeof(RectTransform)).AddComponent<CardImageThumbnail>();
            image.transform.SetParent(thumbnails.transform);
            Set(image, "image", Image("Sprite", image.transform));
            Set(card, "imageThumbnail", image);
            var audio = new GameObject("Audio", typeof(RectTransform)).AddComponent<CardAudioThumbnail>();
            audio.transform.SetParent(thumbnails.transform);
            Set(audio, "playButton", Button("ButtonPlay", audio.transform));
            Set(card, "audioThumbnail", audio);
            Set(card, "verificationText", Label("Verification", card.transform));
            var back = new GameObject("Back", typeof(RectTransform)).AddComponent<CanvasGroup>();
            back.transform.SetParent(card.transform);
            Set(card, "back", back);
            return card;
        }
    }
}
