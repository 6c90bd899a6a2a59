/*
 * Builds a debug menu at runtime from a Panel description. Init stores the button, text and input
 * field prefabs, sets the title, then walks row indices upward and creates every button row,
 * value-editing row and chooser row under the content transform. Each row is a horizontal group of
 * cloned prefabs. Their button listeners call the delegates held in the row objects, then re-read
 * the getters to refresh the shown value. Delimiters add fixed-height spacers after the listed
 * indices.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DebugPanel
{
    public class DebugPanel : MonoBehaviour
    {
        [SerializeField]
        private Text m_Title;

        [SerializeField]
        private Transform m_Content;

        /// <summary>
        /// Prefab templates assigned by Init before any row is built; every row helper clones one
        /// of them.
        /// </summary>
        private GameObject button;
        private GameObject text;
        private GameObject inputField;

        public void Clear()
        {
            m_Content.transform.ClearChilds();
        }

        /// <summary>
        /// Each call adds to whatever m_Content already holds, so Clear must run first to rebuild.
        /// The vertical group is set to control child width and height, so rows and spacers take
        /// their sizes from their layout elements.
        /// </summary>
        public void Init(Panel panel, GameObject button, GameObject text, GameObject inputField)
        {
            this.button = button;
            this.text = text;
            this.inputField = inputField;
            m_Title.text = panel.Name;
            var verticalLayoutGroup = m_Content.GetComponent<VerticalLayoutGroup>();
            verticalLayoutGroup.childControlHeight = true;
            verticalLayoutGroup.childControlWidth = true;

            var count = 0;
            // A null list counts as zero rows; the loop below stops once exactly this many rows
            // have been created.
            var countOfRows = (panel.ButtonsRows != null ? panel.ButtonsRows.Count : 0) +
                              (panel.EditIntValueRows != null ? panel.EditIntValueRows.Count : 0) +
                              (panel.EditFloatValueRows != null ? panel.EditFloatValueRows.Count : 0) +
                              (panel.EditStringValueRows != null ? panel.EditStringValueRows.Count : 0) +
                              (panel.ChooseValueRows != null ? panel.ChooseValueRows.Count : 0);

            // Indices are scanned upward from 0, and at each index the matching rows are created
            // in category order: buttons, int, float, string, chooser. Example: button rows with
            // Index 0 and 2 and one float row with Index 0 give a total of 3. At i=0 the loop
            // creates the button row, then the float row; i=1 creates nothing; i=2 creates the
            // last row and the loop ends. The delimiter check still runs for that final index, but
            // delimiters at higher indices are never added.
            for (var i = 0; count != countOfRows; i++)
            {
                if (panel.ButtonsRows != null)
                {
                    foreach (var buttonsRow in panel.ButtonsRows.Where(t => t.Index == i))
                    {
                        createButtonsRow(buttonsRow, m_Content);
                        count++;
                    }
                }

                if (panel.EditIntValueRows != null)
                {
                    foreach (var intValueEditor in panel.EditIntValueRows.Where(t => t.Index == i))
                    {
                        createEditValueRow(intValueEditor, m_Content);
                        count++;
                    }
                }

                if (panel.EditFloatValueRows != null)
                {
                    foreach (var floatValueEditor in panel.EditFloatValueRows.Where(t => t.Index == i))
                    {
                        createEditValueRow(floatValueEditor, m_Content);
                        count++;
                    }
                }

                if (panel.EditStringValueRows != null)
                {
                    foreach (var stringValueEditor in panel.EditStringValueRows.Where(t => t.Index == i))
                    {
                        createEditStringValueRow(stringValueEditor, m_Content);
                        count++;
                    }
                }

                if (panel.ChooseValueRows != null)
                {
                    foreach (var chooserValueEditor in panel.ChooseValueRows.Where(t => t.Index == i))
                    {
                        createChooseValueRow(chooserValueEditor, m_Content);
                        count++;
                    }
                }

                // Spacer after the rows of index i. minHeight keeps its 50 units because the
                // vertical group controls child heights.
                if (panel.Delimiters != null && panel.Delimiters.Contains(i))
                {
                    var delimiter = new GameObject("Delimiter", typeof(RectTransform));
                    var layoutElement = delimiter.AddComponent<LayoutElement>();
                    layoutElement.minHeight = 50;
                    delimiter.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 50);
                    delimiter.transform.parent = m_Content;
                }
            }
        }

        /// <summary>
        /// The row object is parented at once, so its place in m_Content follows creation order.
        /// Its layout group and buttons are set up inside the callback passed to this.Invoke.
        /// </summary>
        private void createButtonsRow(ButtonsRow buttonsRow, Transform parent)
        {
            var rowObject = new GameObject("Row" + buttonsRow.Index, typeof(RectTransform));
            rowObject.transform.parent = parent;
            this.Invoke(() =>
            {
                // Assigning transform.parent keeps the world transform, so the local scale is
                // reset to one under the new parent.
                rowObject.transform.localScale = Vector3.one;
                var horizontalLayoutGroup = rowObject.AddComponent<HorizontalLayoutGroup>();
                horizontalLayoutGroup.spacing = 100;
                horizontalLayoutGroup.childControlHeight = false;
                horizontalLayoutGroup.childControlWidth = true;
                for (var i = 0; i < buttonsRow.Buttons.Count; i++)
                {
                    var buttonObject = Instantiate(button, rowObject.transform);
                    var unityButton = buttonObject.GetComponent<Button>();
                    // Copied into a local because the for variable i is shared by all iterations,
                    // and a closure reading Buttons[i] would see its final value. A null Action
                    // makes the button do nothing.
                    var buttonAction = buttonsRow.Buttons[i].Action;
                    unityButton.onClick.AddListener(() =>
                    {
                        buttonAction?.Invoke();
                    });
                    var buttonText = buttonObject.GetComponentInChildren<Text>();
                    buttonText.text = buttonsRow.Buttons[i].Name;
                }
            });
        }

        /// <summary>
        /// Shared by int and float rows. The + and - buttons call Adder(true) or Adder(false), then
        /// re-read Getter, so the label shows whatever step Adder applied.
        /// </summary>
        private void createEditValueRow<T>(EditValueRow<T> editValueRow, Transform parent)
        {
            var rowObject = new GameObject("Row" + editValueRow.Index, typeof(RectTransform));
            rowObject.transform.parent = parent;
            this.Invoke(() =>
            {
                rowObject.transform.localScale = Vector3.one;
                var horizontalLayoutGroup = rowObject.AddComponent<HorizontalLayoutGroup>();
                horizontalLayoutGroup.spacing = 100;
                horizontalLayoutGroup.childControlHeight = false;
                horizontalLayoutGroup.childControlWidth = true;
                createText(editValueRow.Name, rowObject.transform);
                var valueText = createText(editValueRow.Getter().ToString(), rowObject.transform);
                createButton("+", () =>
                {
                    editValueRow.Adder(true);
                    valueText.text = editValueRow.Getter().ToString();
                }, rowObject.transform);
                createButton("-", () =>
                {
                    editValueRow.Adder(false);
                    valueText.text = editValueRow.Getter().ToString();
                }, rowObject.transform);
            });
        }

        /// <summary>
        /// The input field starts with Getter's value. Edits reach Setter only when Save is
        /// pressed, and the field is not refreshed from Getter afterwards.
        /// </summary>
        private void createEditStringValueRow(EditStringValueRow editValueRow, Transform parent)
        {
            var rowObject = new GameObject("Row" + editValueRow.Index, typeof(RectTransform));
            rowObject.transform.parent = parent;
            this.Invoke(() =>
            {
                rowObject.transform.localScale = Vector3.one;
                var horizontalLayoutGroup = rowObject.AddComponent<HorizontalLayoutGroup>();
                horizontalLayoutGroup.spacing = 100;
                horizontalLayoutGroup.childControlHeight = false;
                horizontalLayoutGroup.childControlWidth = true;
                createText(editValueRow.Name, rowObject.transform);
                var valueText = createInputField(editValueRow.Getter(), rowObject.transform);
                createButton("Save", () =>
                {
                    editValueRow.Setter(valueText.text);
                }, rowObject.transform);
            });
        }

        /// <summary>
        /// The &lt; and &gt; buttons pass -1 and +1 to Chooser, leaving any wrap-around or clamping
        /// to that delegate, then show Getter's new text.
        /// </summary>
        private void createChooseValueRow(ChooseValueRow chooseValueRow, Transform parent)
        {
            var rowObject = new GameObject("Row" + chooseValueRow.Index, typeof(RectTransform));
            rowObject.transform.parent = parent;
            this.Invoke(() =>
            {
                rowObject.transform.localScale = Vector3.one;
                var horizontalLayoutGroup = rowObject.AddComponent<HorizontalLayoutGroup>();
                horizontalLayoutGroup.spacing = 100;
                horizontalLayoutGroup.childControlHeight = false;
                horizontalLayoutGroup.childControlWidth = true;
                createText(chooseValueRow.Name, rowObject.transform);
                var valueText = createText(chooseValueRow.Getter(), rowObject.transform);
                createButton("<", () =>
                {
                    chooseValueRow.Chooser(-1);
                    valueText.text = chooseValueRow.Getter();
                }, rowObject.transform);
                createButton(">", () =>
                {
                    chooseValueRow.Chooser(1);
                    valueText.text = chooseValueRow.Getter();
                }, rowObject.transform);
            });
        }

        /// <summary>
        /// Clones the prefab under this panel, then moves it under the row; createInputField and
        /// createButton follow the same steps.
        /// </summary>
        private Text createText(string name, Transform parent)
        {
            GameObject textObject = Instantiate(text, transform);
            textObject.transform.parent = parent;
            Text itemText = textObject.GetComponent<Text>();
            itemText.text = name;
            return itemText;
        }

        private InputField createInputField(string value, Transform parent)
        {
            GameObject inputObject = Instantiate(inputField, transform);
            inputObject.transform.parent = parent;
            InputField itemInputField = inputObject.GetComponent<InputField>();
            itemInputField.text = value;
            return itemInputField;
        }

        /// <summary>
        /// action must be non-null, since the listener invokes it directly.
        /// </summary>
        private Button createButton(string name, System.Action action, Transform parent)
        {
            GameObject buttonObject = Instantiate(button, transform);
            buttonObject.transform.parent = parent;
            Button unityButton = buttonObject.GetComponent<Button>();
            unityButton.onClick.AddListener(() => { action(); });
            Text buttonText = buttonObject.GetComponentInChildren<Text>();
            buttonText.text = name;
            return unityButton;
        }
    }
    /// <summary>
    /// Describes one debug panel; any list may be null and is then skipped. Row Index values set
    /// the order, and Delimiters holds the indices after whose rows a spacer is inserted.
    /// </summary>
    public class Panel
    {
        public string Name;
        public List<ButtonsRow> ButtonsRows;
        public List<EditValueRow<int>> EditIntValueRows;
        public List<EditValueRow<float>> EditFloatValueRows;
        public List<EditStringValueRow> EditStringValueRows;
        public List<ChooseValueRow> ChooseValueRows;
        public List<int> Delimiters;
    }

    /// <summary>
    /// Getter is read once when the row is built and again after each button press.
    /// </summary>
    public class EditValueRow<T>
    {
        [Range(0, 100)]
        public int Index;
        public string Name;
        public System.Func<T> Getter;
        public System.Action<bool> Adder;
    }

    public class EditStringValueRow
    {
        [Range(0, 100)]
        public int Index;
        public string Name;
        public System.Func<string> Getter;
        public System.Action<string> Setter;
    }

    public class ChooseValueRow
    {
        [Range(0, 100)]
        public int Index;
        public string Name;
        public System.Func<string> Getter;
        public System.Action<int> Chooser;
    }

    /// <summary>
    /// All buttons of one row share its Index and are laid out left to right in list order.
    /// </summary>
    public class ButtonsRow
    {
        [Range(0, 100)]
        public int Index;
        public List<PanelButton> Buttons;
    }

    public class PanelButton
    {
        [Range(0, 100)]
        public string Name;
        public System.Action Action;
    }
}
