/*
 * Runs one play session. It loads the balance if needed, starts the gun, and spawns enemies at
 * random points on the camera's edges from a coroutine. It then counts kills and stars until the
 * level is won or the gun is reached. The enemies list, deadEnemies, stars and IsPause are shared
 * between the coroutines and the enemy callbacks wired in createAndRunEnemy. The callbacks route
 * deaths to enemyDied and checkWin, route divisions to enemyDivide, and route reaching the gun to
 * Die. Die offers one rewarded second chance, which leads to Proceed, and otherwise a game-over
 * dialog; Lose rewinds the level.
 */
using DG.Tweening;
using I2.Loc;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public class GameController : MonoBehaviour
{
    public static GameController Instance;

    [SerializeField]
    private Camera m_Camera;
    [SerializeField]
    private Gun m_Gun;

    private Level level;
    private Bounds cameraBounds;
    private int deadEnemies;


    private List<Enemy> enemies;
    private int stars;
    public bool IsPause { get; private set; }
    private bool isWin;
    private bool isDied;
    private bool secondChance;

    public void Awake()
    {
        // Awake runs before Start, so the balance is loaded before InitGun and LoadLevel read it.
        Instance = this;
        if (!Balance.Init)
            Balance.InitData();
    }

    private void Update()
    {
        if (Application.platform == RuntimePlatform.Android
             && !isDied && !IsPause && Input.GetKeyDown(KeyCode.Escape))
        {
            if (PlayerData.LevelNumber != 0)
                Pause();
            // On level 0 the dialog opens without pausing.
            Dialog.OpenDialog("BackToMenu");
        }
    }

    public void Start()
    {
        InitGun();
        // The gun is set up before the level starts its coroutines. rateUs may then pause at once;
        // the spawn coroutine waits a frame and honours the pause.
        LoadLevel(PlayerData.LevelNumber);
        rateUs();
        ActionController.StartGame();
    }

    private bool rateUs()
    {
        if (PlayerData.NeedRateUs)
        {
            // The dialog shows at RateUsLevel and then every RateUsStep levels after it. With
            // RateUsLevel 3 and step 5, it shows on levels 3, 8 and 13.
            if (Balance.RateUsLevel != PlayerData.LevelNumber
                && ((PlayerData.LevelNumber - Balance.RateUsLevel) < 0
                     || ((PlayerData.LevelNumber - Balance.RateUsLevel) % Balance.RateUsStep) != 0))
                return false;
            Pause();
            Dialog.OpenDialog("RateUs");
            return true;
        }

        return false;
    }

    public void LoadLevel(int number)
    {
        // Numbers past the last level replay the last one. This relies on levels being numbered 1
        // to N.
        level = Balance.GetLevel(number <= Balance.Levels.Length ? number : Balance.Levels.Length);
        enemies = new List<Enemy>();
        cameraBounds = getCameraBounds();
        // The coroutines are started by name so that Stop can end them with the string overload of
        // StopCoroutine.
        StartCoroutine("createEnemyCycle");

        if (Balance.NeedPhrases)
        {
            StartCoroutine("gunPhrasesCycle");
            StartCoroutine("enemiesPhrasesCycle");
        }

        // The second argument is the total spawn time, EnemyTimeStep times EnemyCount.
        ActionController.LevelLoaded(level.Number, level.EnemyTimeStep * level.EnemyCount);
    }


    public void InitGun()
    {
        m_Gun.Init(PlayerData.GunAngularSpeed,
                   PlayerData.ShotingSpeed,
                   PlayerData.BulletSpeed,
                   PlayerData.Damage,
                   PlayerData.BulletsInShot);
        m_Gun.Run();
    }

    private Bounds getCameraBounds()
    {
        var screenAspect = (float)Screen.width / Screen.height;
        // An orthographic size is half the view height. Size 5 on a 16:9 screen gives bounds 10
        // high and about 17.8 wide, centred on the camera.
        float height = m_Camera.orthographicSize * 2;
        return new Bounds(m_Camera.transform.position, new Vector3(height * screenAspect, height, 0));
    }

    private IEnumerator createEnemyCycle()
    {
        yield return null;

        for (int i = 0; i < level.EnemyCount; i++)
        {
            if (IsPause)
            {
                // Undoing the increment makes a paused iteration not use up a spawn. After the
                // pause ends, the loop still waits one EnemyTimeStep before spawning.
                i--;
                while (IsPause)
                    yield return null;
            }
            else
            {
                var position = new Vector3();
                // Picks one of the four edges: left, right, bottom or top. The other coordinate is
                // random along that edge.
                switch (Random.Range(0, 4))
                {
                    case 0:
                        position = new Vector3(cameraBounds.min.x, Random.Range(cameraBounds.min.y, cameraBounds.max.y), 0);
                        break;
                    case 1:
                        position = new Vector3(cameraBounds.max.x, Random.Range(cameraBounds.min.y, cameraBounds.max.y), 0);
                        break;
                    case 2:
                        position = new Vector3(Random.Range(cameraBounds.min.x, cameraBounds.max.x), cameraBounds.min.y, 0);
                        break;
                    case 3:
                        position = new Vector3(Random.Range(cameraBounds.min.x, cameraBounds.max.x), cameraBounds.max.y, 0);
                        break;
                }
                int type = level.EnemiesTypes.GetRandomOrDefault();
                createAndRunEnemy(type, position);
                // The first sighting of a type pauses play and opens its info dialog. The type is
                // recorded first, so the dialog opens only once per type.
                if (!PlayerData.OpenEnemies.Contains(type))
                {
                    Pause();
                    PlayerData.AddToOpenEnemies(type);
                    ActionController.OpenEnemyInfoDialog(type);
                }

            }
            yield return new WaitForSeconds(level.EnemyTimeStep);
        }
    }


    private IEnumerator gunPhrasesCycle()
    {
        // Computed once, so the phrase position assumes the gun does not move.
        var gunPhrasesPosition = m_Camera.WorldToScreenPoint(m_Gun.transform.position);
        yield return new WaitForSeconds(Balance.GunPhrasesTimeStep);

        while (true)
        {
            // Each tick has a one-in-two chance of showing a phrase while not paused.
            if (!IsPause && Random.Range(0, 2) == 0)
                PopUpText.Instance.Show(Balance.GunPhrases.GetRandomOrDefault(), 50, gunPhrasesPosition, 2);
            yield return new WaitForSeconds(Balance.GunPhrasesTimeStep);
        }
    }

    private IEnumerator enemiesPhrasesCycle()
    {
        yield return new WaitForSeconds(Balance.EnemiesPhrasesTimeStep);

        while (true)
        {
            if (!IsPause && Random.Range(0, 2) == 0)
            {
                var enemy = enemies.Where(t => t.NeedPhrase).ToList().GetRandomOrDefault();
                if (enemy != null)
                {
                    // Clearing the flag keeps this loop from picking the same enemy again unless
                    // something sets the flag back.
                    enemy.NeedPhrase = false;
                    var enemyPhrasesPosition = m_Camera.WorldToScreenPoint(enemy.transform.position);
                    // Works on a copy so the shared Balance phrase array is not changed when the
                    // type's own phrases are added.
                    var phrases = Balance.EnemiesPhrases.Select(t => t).ToList();
                    phrases.AddRange(enemy.Type.TextInfo.Phrases);
                    PopUpText.Instance.Show(phrases.GetRandomOrDefault(), 50, enemyPhrasesPosition, 2);
                }
            }
            yield return new WaitForSeconds(Balance.EnemiesPhrasesTimeStep);
        }
    }


    public void Die()
    {
        // Guarded so repeated gun hits cause only one death sequence.
        if (!isDied)
        {
            isDied = true;
            Pause();
            ActionController.Died();
            this.Invoke(() =>
            {
                // The second chance is offered at most once per session, and only when a rewarded
                // video is loaded.
                if (!secondChance && CustomRewardedVideo.IsLoaded)
                {
                    secondChance = true;
                    Dialog.OpenDialog("Proceed");
                }
                else
                {
                    Dialog.OpenDialog("GameOver");
                }
            }, 1);
        }
    }

    public void Lose()
    {
        // Rewinds to the first level of the current block of five. Level 8 gives 7 / 5 * 5 + 1 =
        // 6, and level 5 gives 1.
        PlayerData.LevelNumber = (PlayerData.LevelNumber - 1) / 5 * 5 + 1;
        Stop();
        ActionController.LevelLose(level.Number);
        SceneController.LoadScene("StartScene");
    }

    public void Stop()
    {
        enemies.ForEach(t => t.Stop());
        ObjectsPool.Instance.ReturnToPoolAll();
        StopCoroutine("createEnemyCycle");
        StopCoroutine("gunPhrasesCycle");
        StopCoroutine("enemiesPhrasesCycle");
        m_Gun.Stop();
    }

    /// <summary>
    /// Does nothing when already paused. Bullets in flight go back to the pool, so shots are lost
    /// across a pause.
    /// </summary>
    public void Pause()
    {
        if (IsPause)
            return;
        IsPause = true;
        m_Gun.Stop();
        enemies.ForEach(t => t.Pause());
        ObjectsPool.Instance.ReturnToPoolAllBullets();
        ActionController.PauseGame();
    }

    public void Proceed()
    {
        ActionController.RunNuke();
        this.Invoke(() =>
        {
            // The shake and the kill run 4 into the sequence. At 5, play resumes.
            m_Camera.DOShakePosition(1, new Vector3(0.3f, 0.3f, 0), 30, 90).SetEase(Ease.Linear);
            m_Camera.DOShakeRotation(1, new Vector3(0, 0, 20), 30, 90).SetEase(Ease.Linear);
            killAllEnemies();
        }, 4);

        this.Invoke(() =>
        {
            isDied = false;
            // Continue needs IsPause, which Die set. checkWin then ends the level if the wipe
            // removed the last enemies after all spawns.
            Continue();
            checkWin();
        }, 5);
    }

    public void Continue()
    {
        if (!IsPause)
            return;
        IsPause = false;
        m_Gun.Run();
        // Paused enemies are sent toward the gun again.
        enemies.ForEach(t => t.Go(m_Gun.transform.position));
        ActionController.ContinueGame();
    }

    private void checkWin()
    {
        // The level is won once the kill count reaches EnemyCount and no enemy is left. The isWin
        // guard stops repeated rewards.
        if (!isWin && deadEnemies >= level.EnemyCount && enemies.Count == 0)
        {
            if (level.Number == 1)
                PlayerData.NeedTutorial = false;
            isWin = true;
            Pause();
            PlayerData.LevelNumber++;
            ActionController.LevelDone(level.Number);
            this.Invoke(() =>
            {
                ActionController.OpenLevelCompleteDialog(stars);
            }, 1);
        }
    }

    private void killAllEnemies()
    {
        enemies.ForEach(t => t.DieAnimation());
        // enemyDied does not remove from the list, so all enemies are counted and rewarded first.
        // Then the list is cleared in one step.
        enemies.ForEach(t => enemyDied(t));
        enemies.Clear();
    }

    private void enemyDied(Enemy enemy)
    {
        // The reward is truncated. Three stars times a 1.5 multiplier gives 4.
        int starsPlus = (int)(enemy.Type.Stars * Balance.GetEnemyStarsMultiplier(level.Number));
        PlayerData.Stars += starsPlus;
        stars += starsPlus;
        deadEnemies++;
        PlayerData.DeadEnemies++;
        var position = m_Camera.WorldToScreenPoint(enemy.transform.position);
        PopUpText.Instance.Show("+" + starsPlus, 80, position, 1);
        if (Balance.NeedPhrases && Random.Range(0, 2) == 0 && enemy.NeedPhrase)
        {
            var phrases = Balance.EnemiesDeathPhrases.Select(t => t).ToList();
            phrases.AddRange(enemy.Type.TextInfo.DeathPhrases);
            PopUpText.Instance.Show(phrases.GetRandomOrDefault(), 50, position, 2);
        }
        ActionController.EnemyDied(enemy.Type);
    }

    private void enemyDivide(Enemy enemy)
    {
        int starsPlus = (int)(enemy.Type.Stars * Balance.GetEnemyStarsMultiplier(level.Number));
        PlayerData.Stars += starsPlus;
        stars += starsPlus;
        enemies.Remove(enemy);
        deadEnemies++;
        PlayerData.DeadEnemies++;
        PopUpText.Instance.Show("+" + starsPlus, 80,
                                m_Camera.WorldToScreenPoint(enemy.transform.position), 1);
        if (enemy.Type.Division != null && enemy.Type.Division.Length > 0)
        {
            int divisionCount = enemy.Type.Division.Length;
            // The parent counts as one kill, and its n children each add one when killed.
            // Subtracting n makes the parent and all its offspring together count as one toward
            // EnemyCount.
            deadEnemies -= divisionCount;
            // The children line up across the line from the enemy to the gun, perpendicular to it.
            Vector3 dir = Quaternion.Euler(0, 0, 90) * (m_Gun.transform.position - enemy.transform.position).normalized;
            float step = 1.2f;
            float start = step;
            // An odd count puts the last child on the parent. The pairs then sit at ±1.2 and ±2.4.
            // An even count puts the pairs at ±0.6 and ±1.8. With four children, [0] is at +0.6,
            // [1] at -0.6, [2] at +1.8 and [3] at -1.8.
            if (divisionCount % 2 == 0)
                start = step / 2;
            else
                createAndRunEnemy(enemy.Type.Division[divisionCount - 1], enemy.transform.position);
            for (int i = 0; i < divisionCount / 2 * 2; i++)
            {
                int sign = i % 2 == 0 ? 1 : -1;
                int pairIndex = i / 2;
                Vector3 position = enemy.transform.position + sign * dir * (start + pairIndex * step);
                createAndRunEnemy(enemy.Type.Division[i], position);
            }
            ActionController.EnemyDivide(enemy.Type);
        }
    }


    private void createAndRunEnemy(int type, Vector3 position)
    {
        Enemy enemy = ObjectsPool.Instance.GetEnemy(type);
        // Each new enemy gets a z 0.1 above the highest live enemy, so newer enemies have larger
        // z.
        position.z = enemies.Count != 0 ? (enemies.Max(t => t.transform.position.z) + 0.1f) : 0;
        Vector2 dir = ((Vector2)m_Gun.transform.position - (Vector2)position).normalized;
        // HP is raised by the percentage for the player's level number. Base 100 with 20 percent
        // gives 120.
        float hp = enemy.Type.HP + Balance.GetEnemyHPIncreasePercent(PlayerData.LevelNumber) / 100f * enemy.Type.HP;
        // The callbacks report an HP change, handle death by rewarding, removing and checking for
        // a win, handle division, and call Die.
        enemy.Init(position, dir, hp,
                   t => { ActionController.EnemyHPChanged(); },
                   t =>
                   {
                       enemyDied(t);
                       enemies.Remove(t);
                       checkWin();
                   },
                   t => enemyDivide(t),
                   t => Die());
        enemy.Go(m_Gun.transform.position);
        enemies.Add(enemy);
    }

    private void OnApplicationQuit()
    {
        ActionController.EndGame();
    }
}
