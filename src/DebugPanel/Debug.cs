/*
 * Debug tuning screen that removes itself in non-debug builds. Open pauses play and fills three
 * DebugPanel widgets with Panel descriptions built here. Each row pairs a Getter that shows a
 * value with an Adder, Setter or Chooser that changes it. The values are PlayerData settings,
 * Balance enemy types or one Balance level. Each row carries an Index giving its position, and
 * Delimiters list chosen row indices. Close and ClearPlayerPrefs leave by loading a scene, while
 * ResetData restores defaults and rebuilds the panels by calling Open again.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DebugPanel {
    public class Debug : MonoBehaviour {
        [SerializeField]
        private GameObject m_DebugScreen = null;

        [SerializeField]
        private Text m_ConfigVersion = null;

        [SerializeField]
        private GameObject m_Button = null;

        [SerializeField]
        private GameObject m_Text = null;

        [SerializeField]
        private GameObject m_InputField = null;

        [SerializeField]
        private DebugPanel m_GunPanel = null;

        [SerializeField]
        private DebugPanel m_EnemiesPanel = null;

        [SerializeField]
        private DebugPanel m_DifferentPanel = null;

        [SerializeField]
        private List<Texture> m_LUTs = null;

        private void Awake() {
            // The panel is kept when no LoadingController instance exists as well as in debug
            // builds. It is destroyed only when a LoadingController reports a non-debug build.
            if (LoadingController.Instance != null && !LoadingController.Instance.IsDebugBuild) {
                Destroy(gameObject);
            } else {
                // Starts hidden and centred on its parent. Open shows the screen later.
                m_DebugScreen.SetActive(false);
                transform.localPosition = Vector3.zero;
            }
        }

        public void Open() {
            // Level 0 skips GameController.Stop. For any other level the game is stopped while
            // values are edited.
            if (PlayerData.LevelNumber != 0) {
                GameController.Instance.Stop();
            }

            m_DebugScreen.SetActive(true);

            m_ConfigVersion.text = Balance.GetCurrVersion().ToString();

            enemiesPanel();

            // Clear runs before each Init because Open can run more than once, for example when
            // ResetData calls it again.
            m_GunPanel.Clear();
            // All three panels share the same button, text and input field templates.
            m_GunPanel.Init(createGunPanel(), m_Button, m_Text, m_InputField);

            m_EnemiesPanel.Clear();
            m_EnemiesPanel.Init(enemiesPanel(), m_Button, m_Text, m_InputField);

            m_DifferentPanel.Clear();
            m_DifferentPanel.Init(differentPanel(), m_Button, m_Text, m_InputField);
        }

        private Panel createGunPanel() {
            // Five integer rows at indices 0-4, one per gun stat. Each Adder moves its stat by one
            // (true raises, false lowers) and clamps it to 1..10.
            return new Panel() {
                Name = "Gun",
                EditIntValueRows = new List<EditValueRow<int>>() {
                    new EditValueRow<int>() {
                        Index = 0,
                        Name = "Angular speed:",
                        Getter = () => PlayerData.GunAngularSpeed,
                        Adder = (add) => {
                            // Example: at 10 a raise writes 11 and the clamp writes 10 back, and
                            // at 1 a lower writes 0 and then 1. Both writes pass through the
                            // PlayerData setter.
                            PlayerData.GunAngularSpeed += add ? 1 : -1;
                            PlayerData.GunAngularSpeed = Mathf.Clamp(PlayerData.GunAngularSpeed, 1, 10);
                        }
                    },
                    new EditValueRow<int>() {
                        Index = 1,
                        Name = "Shot speed:",
                        Getter = () => PlayerData.ShotingSpeed,
                        Adder = (add) => {
                            PlayerData.ShotingSpeed += add ? 1 : -1;
                            PlayerData.ShotingSpeed = Mathf.Clamp(PlayerData.ShotingSpeed, 1, 10);
                        }
                    },
                    new EditValueRow<int>() {
                        Index = 2,
                        Name = "Bullet speed:",
                        Getter = () => PlayerData.BulletSpeed,
                        Adder = (add) => {
                            PlayerData.BulletSpeed += add ? 1 : -1;
                            PlayerData.BulletSpeed = Mathf.Clamp(PlayerData.BulletSpeed, 1, 10);
                        }
                    },
                    new EditValueRow<int>() {
                        Index = 3,
                        Name = "Bullet force:",
                        Getter = () => PlayerData.Damage,
                        Adder = (add) => {
                            PlayerData.Damage += add ? 1 : -1;
                            PlayerData.Damage = Mathf.Clamp(PlayerData.Damage, 1, 10);
                        }
                    },
                    new EditValueRow<int>() {
                        Index = 4,
                        Name = "Bullets in shot:",
                        Getter = () => PlayerData.BulletsInShot,
                        Adder = (add) => {
                            PlayerData.BulletsInShot += add ? 1 : -1;
                            PlayerData.BulletsInShot = Mathf.Clamp(PlayerData.BulletsInShot, 1, 10);
                        }
                    }
                },
            };
        }

        /// <summary>
        /// Builds five rows per Balance enemy type, in the order size, HP, speed, division and
        /// discarding. Returns a panel with empty row lists when EnemiesTypes is null.
        /// </summary>
        private Panel enemiesPanel() {
            var panel = new Panel() {
                Name = "Enemies",
                EditFloatValueRows = new List<EditValueRow<float>>(),
                EditIntValueRows = new List<EditValueRow<int>>(),
                EditStringValueRows = new List<EditStringValueRow>(),
                Delimiters = new List<int>()
            };

            // Numbering starts at 2 here, so the first type takes rows 2-6, the second takes 7-11,
            // and so on.
            var rowIndex = 2;

            if (Balance.EnemiesTypes != null) {
                for (var i = 0; i < Balance.EnemiesTypes.Length; i++) {
                    // Declared inside the loop body, so every closure below captures the enemy
                    // type of its own iteration, not the last one.
                    var enemyType = Balance.EnemiesTypes[i];

                    panel.EditFloatValueRows.Add(new EditValueRow<float>() {
                        Index = rowIndex,
                        Name = "Type" + enemyType.Id + " Size",
                        Getter = () => {
                            return enemyType.Size;
                        },
                        Adder = (add) => {
                            enemyType.Size += add ? 0.1F : -0.1F;
                            // Size moves in steps of 0.1 and is clamped to 0.1..10. For example,
                            // size 0.1 lowered gives 0, which the clamp turns back into 0.1.
                            enemyType.Size = Mathf.Clamp(enemyType.Size, 0.1F, 10F);
                        }
                    });
                    rowIndex++;

                    panel.EditFloatValueRows.Add(new EditValueRow<float>() {
                        Index = rowIndex,
                        Name = "Type" + enemyType.Id + " HP",
                        Getter = () => {
                            return enemyType.HP;
                        },
                        Adder = (add) => {
                            enemyType.HP += add ? 0.2F : -0.2F;
                            // HP and speed use steps of 0.2 with the same 0.1..10 range.
                            enemyType.HP = Mathf.Clamp(enemyType.HP, 0.1F, 10F);
                        }
                    });
                    rowIndex++;

                    panel.EditFloatValueRows.Add(new EditValueRow<float>() {
                        Index = rowIndex,
                        Name = "Type" + enemyType.Id + " speed",
                        Getter = () => {
                            return enemyType.Speed;
                        },
                        Adder = (add) => {
                            enemyType.Speed += add ? 0.2F : -0.2F;
                            enemyType.Speed = Mathf.Clamp(enemyType.Speed, 0.1F, 10F);
                        }
                    });
                    rowIndex++;

                    panel.EditStringValueRows.Add(new EditStringValueRow() {
                        Index = rowIndex,
                        Name = "Type" + enemyType.Id + " division",
                        Getter = () => string.Join(",", enemyType.Division.Select((t) => t.ToString()).ToArray()),
                        Setter = (str) => {
                            // Keeps every entry that int.TryParse accepts and drops the rest.
                            // "1,x,3" becomes {1,3}, and an empty string gives an empty array.
                            var strArr = str.Split(',');
                            var division = new List<int>();
                            foreach (var s in strArr) {
                                var value = 0;
                                if (int.TryParse(s, out value)) {
                                    division.Add(value);
                                }
                            }

                            enemyType.Division = division.ToArray();
                        }
                    });
                    rowIndex++;

                    panel.EditIntValueRows.Add(new EditValueRow<int>() {
                        Index = rowIndex,
                        Name = "Type" + enemyType.Id + " discarding",
                        Getter = () => enemyType.Discard ? 1 : 0,
                        Adder = (add) => {
                            enemyType.Discard = add;
                        }
                    });
                    // The last row of each type is recorded as a delimiter: 6 for the first type,
                    // 11 for the second.
                    panel.Delimiters.Add(rowIndex);
                    rowIndex++;
                }
            }

            return panel;
        }

        /// <summary>
        /// Row 0 edits the level number. Rows for one Balance level's enemy count, time step and
        /// enemy type list follow from row 1, and a LUT chooser comes last.
        /// </summary>
        private Panel differentPanel() {
           var panel = new Panel() {
                Name = "Different",
                EditIntValueRows = new List<EditValueRow<int>>() {
                    new EditValueRow<int>() {
                        Index = 0,
                        Name = "L number",
                        Getter = () => PlayerData.LevelNumber,
                        Adder = (add) => {
                            PlayerData.LevelNumber += add ? 1 : -1;
                            // Clamped to 0..100000. Level 0 is allowed, and Open skips
                            // GameController.Stop for it.
                            PlayerData.LevelNumber = Mathf.Clamp(PlayerData.LevelNumber, 0, 100000);
                        }
                    },
                },
                EditFloatValueRows = new List<EditValueRow<float>>(),
                EditStringValueRows = new List<EditStringValueRow>(),
                ChooseValueRows = new List<ChooseValueRow>(),
                Delimiters = new List<int>()
            };

            var rowIndex = 1;
            // The level number is capped at the count of Balance levels, so LevelNumber 250 with
            // 100 levels asks GetLevel for 100. If the result is null, only the level number row
            // and the LUT row remain.
            var level = Balance.GetLevel(PlayerData.LevelNumber > Balance.Levels.Length ? Balance.Levels.Length : PlayerData.LevelNumber);
            if (level != null) {
                panel.EditIntValueRows.Add(new EditValueRow<int>() {
                    Index = rowIndex,
                    Name = "L" + level.Number + " enemies count",
                    Getter = () => {
                        // These closures hold the one level fetched when the panel was built.
                        // Changing "L number" does not retarget them until Open builds the panels
                        // again.
                        return level.EnemyCount;
                    },
                    Adder = (add) => {
                        level.EnemyCount += add ? 1 : -1;
                        level.EnemyCount = Mathf.Clamp(level.EnemyCount, 0, 100);
                    }
                });
                rowIndex++;

                panel.EditFloatValueRows.Add(new EditValueRow<float>() {
                    Index = rowIndex,
                    Name = "L" + level.Number + " enemy time step",
                    Getter = () => {
                        return level.EnemyTimeStep;
                    },
                    Adder = (add) => {
                        level.EnemyTimeStep += add ? 0.2F : -0.2F;
                        // Steps of 0.2, clamped to 0.1..100.
                        level.EnemyTimeStep = Mathf.Clamp(level.EnemyTimeStep, 0.1F, 100F);
                    }
                });
                rowIndex++;

                panel.EditStringValueRows.Add(new EditStringValueRow() {
                    Index = rowIndex,
                    Name = "L" + level.Number + " enemy time step",
                    Getter = () => string.Join(",", level.EnemiesTypes.Select((t) => t.ToString()).ToArray()),
                    Setter = (str) => {
                        // Parsed like the division rows: entries that fail to parse are dropped,
                        // so "1,,2" yields {1,2}.
                        var strArr = str.Split(',');
                        var enemiesType = new List<int>();
                        foreach (var s in strArr) {
                            var value = 0;
                            if (int.TryParse(s, out value)) {
                                enemiesType.Add(value);
                            }
                        }
                        
                        level.EnemiesTypes = enemiesType.ToArray();
                    }
                });
                rowIndex++;
            }

            // The LUT row appears only when at least one LUT texture is assigned.
            if (m_LUTs != null && m_LUTs.Count > 0) {
                panel.ChooseValueRows.Add(new ChooseValueRow() {
                    Index = rowIndex,
                    Name = "LUT",
                    Getter = () => string.Format("{0}. {1}", PlayerData.LUTIndex, PlayerData.LUTIndex != 0 ? m_LUTs[PlayerData.LUTIndex - 1].name : "none"),
                    Chooser = (add) => {
                        // Chooser receives a signed step. Clamping to 0..Count keeps k - 1 inside
                        // m_LUTs for the Getter above.
                        PlayerData.LUTIndex += add;
                        PlayerData.LUTIndex = Mathf.Clamp(PlayerData.LUTIndex, 0, m_LUTs.Count);
                    }
                });
            }

            return panel;
        }

        public void Close() {
            gameObject.SetActive(false);
            // Hides this object, then loads PlayScene.
            SceneController.LoadScene("PlayScene");
        }

        public void ResetData() {
            // Restores Balance data and sets the five gun stats back to 1. The Open* maxima stay
            // as they are, because PlayerData setters only raise them. Open then rebuilds every
            // panel from the reset values.
            Balance.InitData();
            PlayerData.GunAngularSpeed = 1;
            PlayerData.Damage = 1;
            PlayerData.BulletSpeed = 1;
            PlayerData.BulletsInShot = 1;
            PlayerData.ShotingSpeed = 1;
            Open();
        }

        public void ClearPlayerPrefs() {
            PlayerPrefs.DeleteAll();
            // Save writes the deletion to disk before LoadingScene is loaded.
            PlayerPrefs.Save();
            SceneController.LoadScene("LoadingScene");
        }
    }
}
