using System.Globalization;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    // The player's turn: a card played (T13), a pawn moved and sent to attack (T14), a spell (T15).
    public class TurnTests
    {
        const string Card = "cardContainerAlly/cardUI(Clone)";

        static RockManager Rock { get { return Fixture.Get<RockManager>("GameManager"); } }
        static RockTileMatrix Tiles { get { return Fixture.Get<RockTileMatrix>("TileManager"); } }

        static Game PlayersTurn()
        {
            var game = Fixture.Start();
            game.Wait(3);
            game.Execute("tap start");
            game.Wait(4);
            Fixture.ToFirstTurn(game);
            game.Wait(1);
            Assert.Equal("Ally", Rock._turnStatus);
            return game;
        }

        static PawnController[] Pawns(int side) { return Game.Obj("Stage").GetComponentsInChildren<PawnController>().Where(p => p.characterType == side).ToArray(); }

        static string Tile(Vector2 mx) { return "3D/TileManager/" + Tiles.matrixToArray(mx) + "/top"; }

        // The screen point of an object, as "x y" for touch, drag and release.
        static string At(Transform t)
        {
            var p = Camera.main.WorldToScreenPoint(t.position);
            return string.Format(CultureInfo.InvariantCulture, "{0} {1}", p.x, p.y);
        }

        // The first card is pressed, dragged over the cell pick chooses from the lit ones, and released.
        static Vector2 PlayCard(Game game, System.Func<System.Collections.Generic.List<Vector2>, Vector2> pick)
        {
            game.Execute("down " + Card);
            var mx = pick(Tiles.getHighlightList());
            game.Execute("drag " + Card + " " + At(Game.Obj(Tile(mx)).transform));
            game.Execute("up " + Card);
            game.Wait(2);
            return mx;
        }

        static Vector2 FreeCell(System.Func<Vector2, bool> ok)
        {
            return Enumerable.Range(0, 16).Select(i => Tiles.arrayToMatrix(i)).First(mx => Tiles.matrixToArrayContain(mx) == 0 && ok(mx));
        }

        [Fact]
        public void ACardOnALitFreeTileBecomesAPawnThereAndCostsItsManaElsewhereItStaysInHand()
        {
            var game = PlayersTurn();
            var slot = Rock._nowDeck.GetComponent<CardSlot>();
            Fixture.Get<CardUI>(Card).SetCard(40, "battle"); // Golem, 5 mana
            int hand = Game.Obj("cardContainerAlly").transform.childCount, mana = slot._mana;

            // Off the lit tiles, or on one with too little mana, the card stays in hand.
            PlayCard(game, lit => FreeCell(mx => !lit.Contains(mx)));
            slot._mana = 4;
            PlayCard(game, lit => lit[0]);
            slot._mana = mana;
            Assert.Equal(hand, Game.Obj("cardContainerAlly").transform.childCount);
            Assert.DoesNotContain(Pawns(2), p => p._cardNumber == 40);

            var cell = PlayCard(game, lit => lit[0]);
            Assert.Empty(Engine.Exceptions);
            var golem = Pawns(2).Single(p => p._cardNumber == 40);
            Assert.Equal(cell, golem.pawnMx);
            Assert.Equal(2, Tiles.matrixToArrayContain(cell));
            Assert.Equal(hand - 1, Game.Obj("cardContainerAlly").transform.childCount);
            Assert.Equal(mana - 5, slot._mana);
            // Its awake skill (guard) raised its shield.
            Assert.True(golem._shieldPower > 0);
        }

        // Healer (29): its awake skill heals the allies around its tile by 2.
        [Fact]
        public void AHealerPlayedBesideAWoundedAllyRaisesItsHP()
        {
            var game = PlayersTurn();
            var hero = Pawns(2).Single(p => p.isMaster);
            hero.Stamina -= 3;
            int hp = hero.Stamina;
            Fixture.Get<CardUI>(Card).SetCard(29, "battle");
            Rock._nowDeck.GetComponent<CardSlot>()._mana = 9;

            PlayCard(game, lit => lit.First(mx => FreeAround(hero.pawnMx).Contains(mx)));
            Assert.Empty(Engine.Exceptions);
            Assert.Contains(Pawns(2), p => p._cardNumber == 29);
            Assert.Equal(hp + 2, hero.Stamina);
        }

        // A card-steal awake skill adds one stolen card to the hand (no card carries one, so the Healer's heal row becomes it).
        [Fact]
        public void ACardStealSkillAddsAStolenCardToTheHand()
        {
            var game = PlayersTurn();
            ((attack_sheet)Resources.Load("Data/attack_sheet")).param[8].cardType = "cardSteal";
            Fixture.Get<CardUI>(Card).SetCard(29, "battle");
            Rock._nowDeck.GetComponent<CardSlot>()._mana = 9;
            int hand = Game.Obj("cardContainerAlly").transform.childCount;

            PlayCard(game, lit => lit[0]);
            Assert.Empty(Engine.Exceptions);
            Assert.Equal(hand, Game.Obj("cardContainerAlly").transform.childCount);
            Assert.Contains(Game.Obj("cardContainerAlly").GetComponentsInChildren<CardUI>(), c => c.isSteal);
        }

        // Footman (1) played: the win sends no "won without using pawns" stat (T22).
        [Fact]
        public void AWinAfterAPawnCardWasPlayedSendsNoNoPawnStat()
        {
            Fixture.Logging(log =>
            {
                var game = PlayersTurn();
                Fixture.Get<CardUI>(Card).SetCard(1, "battle");
                PlayCard(game, lit => lit[0]);
                Assert.Contains(Pawns(2), p => p._cardNumber == 1);
                Pawns(3).Single(p => p.isMaster).Damaged(100, Vector3.zero, "attack", null);
                game.Wait(8);
                Assert.Empty(Engine.Exceptions);
                Assert.Contains("usePawnCount 1", log);
                Assert.DoesNotContain(log, l => l.StartsWith("[Steamworks] SetStat usePawnCount"));
            });
        }

        static Vector2[] FreeAround(Vector2 mx)
        {
            return new[] { new Vector2(0, 1), new Vector2(0, -1), new Vector2(1, 0), new Vector2(-1, 0) }.Select(d => mx + d).Where(m => Tiles.checkArrayRange(m) && Tiles.matrixToArrayContain(m) == 0).ToArray();
        }

        // An enemy (a Footman, HP 3, unless another card is named) dropped on mx through the enemy's own card play.
        static PawnController Foe(Game game, Vector2 mx, int card = 1)
        {
            Rock._turnStatus = "Enemy";
            Rock.pawnInitializeFromObjectPool(card, mx);
            Rock._turnStatus = "Ally";
            game.Wait(1.5f);
            return Pawns(3).Single(p => p.pawnMx == mx);
        }

        [Fact]
        public void APawnMovedNextToAnEnemyAndSentToAttackLowersItsHPByItsPower()
        {
            var game = PlayersTurn();
            var hero = Pawns(2).Single(p => p.isMaster);
            var to = FreeAround(hero.pawnMx).First(m => FreeAround(m).Any());
            var foe = Foe(game, FreeAround(to)[0]);
            int hp = foe.Stamina, power = hero.getPower();
            hero.name = "hero"; // for the drag command: both masters may bear the same card name

            game.Execute("touch " + At(hero.transform));
            Assert.Contains(to, Tiles.getHighlightList());
            var tile = At(Game.Obj(Tile(to)).transform);
            game.Execute("drag hero " + tile);
            game.Execute("release " + tile);
            Assert.Equal(to, hero.pawnMx);
            Assert.True(foe.isTargetMarked);

            game.Execute("touch " + At(foe.transform));
            game.Execute("release " + At(foe.transform));
            for (int i = 0; i < 30 && Game.Obj("InstantStage").GetComponentInChildren<DamageCounter>() == null; i++) game.Wait(0.1f);
            Assert.Equal(power.ToString(), Game.Obj("InstantStage").GetComponentInChildren<DamageCounter>().GetComponentInChildren<UILabel>().text);
            game.Wait(2);
            Assert.Empty(Engine.Exceptions);
            Assert.Equal(hp - power, foe.Stamina);
            Assert.Equal(foe.Stamina.ToString(), foe._statusText1.text);
            Assert.False(hero.isMove);
        }

        // An enemy with reflect that survives an attack strikes back once, and the player's turn goes on;
        // the karateka's first skill (stunStrike) is not a plain attack, and it strikes back all the same.
        [Theory]
        [InlineData(1)]
        [InlineData(21)]
        public void AnEnemyThatSurvivesAnAttackStrikesBackAndThePlayersTurnGoesOn(int card)
        {
            var game = PlayersTurn();
            var hero = Pawns(2).Single(p => p.isMaster);
            var foe = Foe(game, FreeAround(hero.pawnMx)[0], card);
            foe.reflectDamageBuff();
            foe.GetComponent<AIController>().setAIM(Rock._cardContainer2); // as the enemy's turn start does
            int hp = hero.Stamina;
            var actions = Pawns(3).Select(p => p.GetComponent<AIController>().actionCount).ToArray();

            game.Execute("touch " + At(hero.transform));
            game.Execute("release " + At(hero.transform));
            Assert.True(foe.isTargetMarked);
            game.Execute("touch " + At(foe.transform));
            game.Execute("release " + At(foe.transform));
            game.Wait(4);
            Assert.Empty(Engine.Exceptions);
            Assert.True(foe.isAlive);
            Assert.Equal(hp - foe.getPower(), hero.Stamina);
            Assert.Equal("Allystandby", Rock._turnStatus + Rock._gameState);
            // The strike back hands no turn to the enemy's AI: none of its pawns acts.
            Assert.Equal(actions, Pawns(3).Select(p => p.GetComponent<AIController>().actionCount));
        }

        // An enemy left at 1 HP beside the master attacks it in the enemy's turn and dies by the strike back:
        // its death is counted once, and the enemy's turn ends with the player's next turn.
        [Fact]
        public void AnAttackerKilledByTheStrikeBackDiesOnceAndTheEnemysTurnEnds()
        {
            var game = PlayersTurn();
            var hero = Pawns(2).Single(p => p.isMaster);
            var foe = Foe(game, FreeAround(hero.pawnMx)[0]);
            foe.Stamina = 1;
            var save = Fixture.Get<SaveData>("GameManager");
            int dead = save.loadDataInt("deadCount", 0), turn = Rock.turnCount;

            game.Execute("tap turnEndButton");
            for (int i = 0; i < 60 && Rock._turnStatus + Rock._gameState != "Allystandby"; i++) game.Wait(0.5f);
            Assert.Empty(Engine.Exceptions);
            Assert.False(foe.isAlive);
            Assert.Equal(dead + 1, save.loadDataInt("deadCount", 0));
            Assert.Equal("Allystandby", Rock._turnStatus + Rock._gameState);
            Assert.Equal(turn + 2, Rock.turnCount);
        }

        // A pawn pressed and let go where it stands hides the hover guide; a tap on an empty tile brings it back.
        [Fact]
        public void ATapOnNothingAfterAPawnWasPressedBringsTheHoverGuideBack()
        {
            var game = PlayersTurn();
            Pawns(2).Single(p => p.isMaster).name = "hero";
            Foe(game, FreeCell(mx => true)).name = "foe";

            game.Execute("down hero");
            game.Execute("up hero");
            game.Execute("over foe");
            Assert.False(Game.Obj("cardGuide").activeSelf);
            game.Execute("out foe");
            var empty = At(Game.Obj(Tile(FreeCell(mx => true))).transform);
            game.Execute("touch " + empty);
            game.Execute("release " + empty);
            game.Execute("over foe");
            Assert.Empty(Engine.Exceptions);
            Assert.True(Game.Obj("cardGuide").activeSelf);
        }

        // The player's turn ends with an enemy marked by the master and not attacked: the enemy's turn starts
        // with no mark left, so the master does not attack in it.
        [Fact]
        public void NoMarkOfThePlayersSelectionLastsIntoTheEnemysTurn()
        {
            Fixture.Logging(log =>
            {
                var game = PlayersTurn();
                var hero = Pawns(2).Single(p => p.isMaster);
                var foe = Foe(game, FreeAround(hero.pawnMx)[0]);
                hero.name = "hero";
                game.Execute("touch " + At(hero.transform));
                game.Execute("release " + At(hero.transform));
                Assert.True(foe.isTargetMarked);

                int from = log.Count;
                game.Execute("tap turnEndButton");
                Assert.False(foe.isTargetMarked);
                for (int i = 0; i < 60 && Rock._turnStatus + Rock._gameState != "Allystandby"; i++) game.Wait(0.5f);
                Assert.Empty(Engine.Exceptions);
                // The master's only attack in it is its strike back, after the enemy's own.
                Assert.DoesNotContain(" hero ", log.Skip(from).First(l => l.StartsWith("<<<<<<<<<<< attackReady")));
            });
        }

        // Charmed twice, an enemy stays on the player's side, and goes back to its own when the charm ends.
        [Fact]
        public void AnEnemyCharmedTwiceChangesSidesOnceAndReturnsWhenTheCharmEnds()
        {
            var game = PlayersTurn();
            var foe = Foe(game, FreeCell(mx => true));
            foe.charm();
            game.Wait(0.5f);
            foe.charm();
            Assert.Equal(2, foe.characterType);
            foe.buffDebuffCheck();
            game.Wait(0.5f);
            Assert.Empty(Engine.Exceptions);
            Assert.Equal(3, foe.characterType);
            Assert.Equal(2, foe.enemyCharacterType);
        }

        // Fireball: 3 on its tile, enough to kill the Footman, which goes back to the pool.
        [Fact]
        public void ASpellOnAnEnemysTileHitsItAndTheDeadPawnGoesBackToThePool()
        {
            var game = PlayersTurn();
            var slot = Rock._nowDeck.GetComponent<CardSlot>();
            var foe = Foe(game, FreeCell(mx => true));
            Fixture.Get<CardUI>(Card).SetCard(24, "battle");
            int hand = Game.Obj("cardContainerAlly").transform.childCount, mana = slot._mana;

            PlayCard(game, lit => lit.First(mx => mx == foe.pawnMx));
            Assert.Empty(Engine.Exceptions);
            Assert.Equal(hand - 1, Game.Obj("cardContainerAlly").transform.childCount);
            Assert.Equal(mana - 2, slot._mana);
            Assert.False(foe.isAlive);
            Assert.Equal("objectPoolContainer", foe.transform.parent.name);
            Assert.False(foe.gameObject.activeSelf);
            Assert.Equal(0, Tiles.matrixToArrayContain(foe.pawnMx));
        }
    }
}
