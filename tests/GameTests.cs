/*
 * Checks the game's scripts through the host. Each test builds scene 0 or 1 with the example's
 * builder, edits objects to set up a case, and drives it with the console's commands. It then
 * asserts on positions, alphas, clips and the loaded scene. The engine's state is static, so each
 * test begins by loading a scene, which clears the previous objects, contacts and pending Invokes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Each test builds its scenes with the example's own builder and drives them with its commands.
public class GameTests
{
    static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            // Every command must say nothing, so an unknown object, key, method or command fails
            // the test.
            Assert.Null(Host.Run(line));
        }
    }

    static GameObject Find(string name) => Host.Find(name);
    static Player Player => Find("player").GetComponent<Player>();
    static AbrirGaveta Cupboard(string photo) => Find(photo).GetComponent<PegaItem>().armarioemqueesta.GetComponent<AbrirGaveta>();
    static float Alpha(string name) => Find(name).GetComponent<Image>().canvasRenderer.GetAlpha();
    static float Turn(string name) => Find(name).transform.rotation.eulerAngles.z;
    /// <summary>
    /// Vectors are compared through their text, to two decimals.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.Equal(expected.ToString(), actual.ToString());
    static bool AtSpawn() => Enumerable.Range(0, 10).Any(i => Find("spawn" + i).transform.position.ToString() == Find("enemy").transform.position.ToString());

    // Scene 1 with its scripts started; without the enemy unless asked for.
    static void Game(bool enemy = false)
    {
        Host.Start();
        // Host.Start sets the builder and loads scene 0, then scene 1 replaces it.
        Engine.Load(1);
        Input.mousePosition = default;
        // Load has already run Awake and Start on the enemy, so turning it off stops only its
        // later messages and contacts.
        Find("enemy").SetActive(enemy);
    }

    // Puts photos in the player's hands as picking them up leaves them.
    static void Hold(params string[] photos)
    {
        foreach (string photo in photos)
        {
            Player.fotos.Add(Find(photo));
            Find(photo).SetActive(false);
            Cupboard(photo).ativarItem = false;
        }
    }

    [Fact]
    public void MenuButtonsFadeLoadAndQuit()
    {
        Host.Start();
        // 395 frames in, the scene is still 0, and the test expects image3 at alpha 0 and image0
        // at 4. One more 0.1 s loads scene 1.
        Run("click menu StartNewGame", "wait 7.9");
        Assert.Equal((0, 0f, 4f), (SceneManager.loaded, Alpha("image3"), Alpha("image0")));
        Run("wait 0.1");
        Assert.Equal(1, SceneManager.loaded);
        Host.Start();
        Run("click menu GameStart");
        Assert.Equal(3, SceneManager.loaded);
        Run("click menu ExitMenu");
        Assert.Equal(0, SceneManager.loaded);
        Run("click menu ExitGame");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void PlaylistMovesOnASecondBeforeEachClipEndsAndWraps()
    {
        Host.Start();
        AudioSource music = Find("music").GetComponent<AudioSource>();
        Run("wait 1.9");
        // Expects track1 at 1.9 s, track2 at 2.1 s, and track1 again at 3.2 s, so the list wraps.
        Assert.Equal(("track1", true), (music.clip.name, music.isPlaying));
        Run("wait 0.2");
        Assert.Equal("track2", music.clip.name);
        Run("wait 1.1");
        Assert.Equal("track1", music.clip.name);
        Run("click music SwitchClip");
        Assert.Equal(("track2", 0f), (music.clip.name, music.time));
        Run("wait 0.02", "click music SwitchClip");
        Assert.Equal("track1", music.clip.name);
    }

    [Fact]
    public void KeysMoveThePlayerBySpeedEachStepInItsLocalSpace()
    {
        Game();
        Run("hold A,W 10");
        // Ten steps of 0.1 with A and W move the player from (0, -3) to (-1, -2). The mouse at the
        // camera gives a zero direction, so the player does not turn.
        Near(new Vector3(-1, -2), Find("player").transform.position);
        Run("mouse -5 0", "hold W 10");
        // The mouse to the left turns the player so that W, its local up, moves it 1 unit along
        // -x.
        Near(new Vector3(-2, -2), Find("player").transform.position);
    }

    [Fact]
    public void PlayerFacesTheMouse()
    {
        Game();
        Run("mouse 5 0");
        // The mouse 5 units to the right gives an up along +x: atan2 gives 0, minus 90 is -90,
        // which shows as 270.
        Assert.Equal(270, Turn("player"), 3);
    }

    [Fact]
    public void CameraKeepsItsOffsetFromThePlayer()
    {
        Game();
        Run("hold D 20");
        // Twenty steps of 0.1 to the right keep the camera's offset of (0, 0, -10).
        Near(new Vector3(2, -3, -10), Find("camera").transform.position);
    }

    [Fact]
    public void WalkingSoundStartsWhenMovingStartsAndAgainWhenItStops()
    {
        Game();
        AudioSource steps = Find("player").GetComponent<AudioSource>();
        Run("wait 0.5");
        Assert.False(steps.isPlaying);
        Run("hold D 20");
        // Twenty frames of moving play 0.4 s of steps. The clip then restarts when moving stops,
        // so 1 s later its time is 1, not 1.4.
        Assert.Equal(0.4f, steps.time, 3);
        Run("wait 1");
        Assert.Equal(1f, steps.time, 3);
    }

    [Fact]
    public void ShadowClearsWhileThePlayerIsInIt()
    {
        Game();
        Run("goto shadow");
        // The shadow is at (5, -3); goto door moves the player out of its trigger.
        Assert.Equal(0, Find("shadow").GetComponent<SpriteRenderer>().color.a);
        Run("goto door");
        Assert.Equal(1, Find("shadow").GetComponent<SpriteRenderer>().color.a);
    }

    [Fact]
    public void HintsShowAtCupboardsAndItems()
    {
        Game();
        string empty = Enumerable.Range(0, 21).Select(i => "cupboard" + i).First(c => !Find(c).GetComponent<AbrirGaveta>().ativarItem);
        Run("goto " + empty);
        Assert.True(Find("ehint").activeSelf);
        Run("goto letter");
        Assert.Equal((true, false), (Find("spacehint").activeSelf, Find("ehint").activeSelf));
    }

    [Fact]
    public void DrawerOpensAndClosesOnEAndByItselfAndGuardsItsPhoto()
    {
        Game();
        AbrirGaveta cupboard = Cupboard("photo0");
        // The photo's collider is the drawer's first child.
        BoxCollider2D photo = cupboard.gaveta.transform.GetChild(0).GetComponent<BoxCollider2D>();
        Run("goto " + cupboard.gameObject.name);
        Assert.False(photo.enabled);
        // After 4.9 s the drawer stands at its open marker, and 1.5 s later at its closed one.
        Run("press E", "wait 4.9");
        Near(cupboard.transform.GetChild(0).position, cupboard.gaveta.transform.position);
        Assert.True(photo.enabled);
        Run("wait 1.5");
        Near(cupboard.transform.GetChild(1).position, cupboard.gaveta.transform.position);
        // A second collider in the trigger; each press toggles once, at the next step.
        Find("player").AddComponent<BoxCollider2D>();
        Run("press E", "wait 0.02");
        Assert.True(cupboard.abertofechad);
        Run("press E", "wait 0.02");
        Assert.False(cupboard.abertofechad);
    }

    [Fact]
    public void SpaceShowsAnItemAndCollectsOnlyPhotos()
    {
        Game();
        AbrirGaveta cupboard = Cupboard("photo0");
        // The drawer is opened, and the photo is given a second to come out before Space is
        // pressed on it.
        Run("goto " + cupboard.gameObject.name, "press E", "wait 1", "goto photo0", "press Space");
        Assert.Equal((false, false), (Find("photo0").activeSelf, cupboard.ativarItem));
        Assert.Contains(Find("photo0"), Player.fotos);
        // The panel shows the newest photo at alpha 4, then fades to 0 within 3 s.
        Assert.Equal((Player.fotos.Last().name, 4f), (Find("panel").GetComponent<Image>().sprite.name, Alpha("panel")));
        Run("wait 3");
        Assert.Equal(0, Alpha("panel"));
        int held = Player.fotos.Count;
        Run("goto letter", "press Space");
        Assert.Equal(("letter", held), (Find("panel").GetComponent<Image>().sprite.name, Player.fotos.Count));
    }

    [Fact]
    public void FourPhotosShowThePortraitThenEndTheGame()
    {
        Game();
        Hold("photo0", "photo1", "photo2", "photo3");
        // After 2.1 s the portrait shows while scene 1 stays, and 3 s later scene 2 loads.
        Run("wait 2.1");
        Assert.Equal(("portrait", 1), (Find("panel").GetComponent<Image>().sprite.name, SceneManager.loaded));
        Run("wait 3");
        Assert.Equal(2, SceneManager.loaded);
    }

    [Fact]
    public void DoorSwingsOnEOnlyWhenStillAndReturnsByItself()
    {
        Game();
        AudioSource[] sounds = Find("door").GetComponents<AudioSource>();
        // The second E comes while the leaf is moving. sounds[0] is the open clip and sounds[1]
        // the close clip, in the order Sound added them.
        Run("goto door", "press E", "press E", "wait 1");
        Assert.Equal(90, Turn("leaf"), 0);
        Assert.True(sounds[0].isPlaying);
        Run("wait 5");
        Assert.True(sounds[1].isPlaying);
        Run("wait 2");
        Assert.Equal(0, Turn("leaf"), 0);
    }

    [Fact]
    public void EnemyHidesThePhotosInDrawersAtTheStart()
    {
        Game(true);
        Assert.Empty(Player.fotos);
        foreach (string photo in new[] { "photo0", "photo1", "photo2", "photo3" })
        {
            Assert.Same(Cupboard(photo).gaveta.transform, Find(photo).transform.parent);
            Assert.True(Cupboard(photo).ativarItem);
            // Each photo sits in its cupboard's drawer at local (0, 0, -2).
            Near(new Vector3(0, 0, -2), Find(photo).transform.localPosition);
        }
    }

    [Fact]
    public void EnemyWandersAndTurnsAtWallsAndCupboards()
    {
        Game(true);
        Run("wait 0.02");
        // Speed 3 times 0.02 s moves the enemy 0.06 to the right in one frame.
        Near(new Vector3(-9.94f, -5), Find("enemy").transform.position);
        foreach (string obstacle in new[] { "wall", "cupboard0" })
        {
            // Find("wall") gives the top wall at (0, 10), and cupboard0 is at (-12, 8). The enemy
            // is set on each with a heading of 0.5 and must turn.
            Find("enemy").transform.position = Find(obstacle).transform.position;
            Find("enemy").transform.localEulerAngles = new Vector3(0, 0, 0.5f);
            Run("wait 0.02");
            Assert.NotEqual(0.5f, Turn("enemy"));
        }
    }

    [Fact]
    public void EnemyChasesThePlayerInSightUnlessSomethingStandsBetween()
    {
        Game(true);
        // Puts cupboard0 between the enemy at (-10, -5) and its sight point at (-4, -5), with the
        // player 0.4 above that point.
        Find("cupboard0").transform.position = new Vector3(-7, -5);
        Find("player").transform.position = Find("sight").transform.position + new Vector3(0, 0.4f);
        Run("wait 0.02");
        Assert.Equal(0, Turn("enemy"));
        Find("cupboard0").transform.position = new Vector3(0, 10);
        Run("wait 0.02");
        Vector3 line = Find("player").transform.position - Find("enemy").transform.position;
        Assert.Equal(Mathf.Atan2(line.y, line.x) * Mathf.Rad2Deg, Turn("enemy"), 3);
        // Once the enemy sees the player, it faces the player and its first collider goes off.
        Assert.False(Find("enemy").GetComponent<Collider2D>().enabled);
    }

    [Fact]
    public void EnemyTakesTheNewestPhotoBackAndJumpsToASpawnPoint()
    {
        Game(true);
        Hold("photo0", "photo1");
        Run("goto enemy");
        // Only the photo added last is taken; it goes back under a drawer and becomes active
        // again.
        Assert.Equal(new[] { Find("photo0") }, Player.fotos);
        Assert.True(Find("photo1").activeSelf);
        Assert.StartsWith("drawer", Find("photo1").transform.parent.gameObject.name);
        Assert.True(AtSpawn());
    }

    [Fact]
    public void EnemyJumpsEveryTenSecondsWithANewHeadingAndEndsTheChase()
    {
        Game(true);
        inimigo enemy = Find("enemy").GetComponent<inimigo>();
        Hold("photo0");
        // The player is put far outside the house, and the chase is set by hand. Up to 20 more
        // frames after 9.9 s allow for the jump's exact frame.
        Find("player").transform.position = new Vector3(0, 60);
        enemy.rayInimigo = true;
        Run("wait 9.9");
        for (int i = 0; i < 20 && !AtSpawn(); i++)
        {
            Run("wait 0.02");
        }
        Assert.Equal((true, false, true), (AtSpawn(), enemy.rayInimigo, enemy.GetComponent<Collider2D>().enabled));
        Assert.Equal(enemy.rotacao, Turn("enemy"), 3);
    }

    [Fact]
    public void LosingTheLastPhotoReturnsToTheMenuAndAnEmptyHandIsLeftAlone()
    {
        Game(true);
        Run("goto enemy");
        Assert.Equal(1, SceneManager.loaded);
        Hold("photo0");
        // Going to the letter first moves the player off the enemy, so the second goto begins a
        // new contact.
        Run("goto letter", "goto enemy");
        Assert.Equal(0, SceneManager.loaded);
    }
}
