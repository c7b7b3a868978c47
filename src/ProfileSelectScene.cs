/*
 * Runs a profile picker. Start wires click handlers for slots 0 to 3, gives every slot an
 * empty-named profile where none is stored, and shows each saved name. Pressing a slot highlights
 * it, then either shows play and delete for a named profile or opens the name-entry overlay. Done
 * writes the typed name to the slot and saves it, and the delete overlay's yes clears that slot's
 * data. _selectedProfile links these steps, so Cancel, Done and delete all act on the slot pressed
 * last.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileSelectScene : MonoBehaviour {
    public GameObject[] m_profiles;
    public GameObject m_deleteButton;
    public GameObject m_playButton;
    public GameObject m_deleteOverlay;
    public GameObject m_newProfileOverlay;
    public GameObject m_newPlayerSelectButton;
    public GameObject m_newPlayerDoneButton;
    public GameObject m_deleteYesButton;
    public GameObject m_deleteNoButton;
    public GameObject m_dialogText;

    /// <summary>
    /// The slot pressed last: null at start and after a delete, and matched back to its index by
    /// GameObject name.
    /// </summary>
    private GameObject _selectedProfile;
    private int _numProfiles;

    void Start () {
        // Hides the text field that would otherwise appear above the touch-screen keyboard.
        TouchScreenKeyboard.hideInput = true;
        m_deleteOverlay.SetActive(false);
        m_newProfileOverlay.SetActive(false);
        m_deleteButton.SetActive(false);
        m_playButton.SetActive(false);
        _selectedProfile = null;
        _numProfiles = 0;

        m_profiles[0].GetComponent<Button>().onClick.AddListener(() => {
            ProfileButtonPressed(0);
        });
        m_profiles[1].GetComponent<Button>().onClick.AddListener(() => {
            ProfileButtonPressed(1);
        });
        m_profiles[2].GetComponent<Button>().onClick.AddListener(() => {
            ProfileButtonPressed(2);
        });
        m_profiles[3].GetComponent<Button>().onClick.AddListener(() => {
            ProfileButtonPressed(3);
        });
        m_newPlayerDoneButton.GetComponent<Button>().onClick.AddListener(() => {
            DoneButtonPressed();
        });
        m_deleteYesButton.GetComponent<Button>().onClick.AddListener(() => {
            DeleteButtonPressed(true);
        });
        m_deleteNoButton.GetComponent<Button>().onClick.AddListener(() => {
            DeleteButtonPressed(false);
        });
        m_deleteButton.GetComponent<Button>().onClick.AddListener(() => {
            DeleteProfilePressed();
        });

        for (int i = 0; i < m_profiles.Length; i++) {
            // Each slot without stored data is loaded and then given a profile with an empty name.
            if(!ProfileUser.ProfileExists(i)) {
                ProfileUser.LoadUserData(i);
                ProfileUser.CreateProfile(string.Empty, new AchievementManager());
            }
        }
        
        for (int i = 0; i < m_profiles.Length; i++) {
            ProfileUser.LoadUserData(i);
            // The label is set only when the loaded profile's name is not null.
            if(ProfileUser.GetUserName() != null) {
                m_profiles[i].transform.FindChild("Text").GetComponent<Text>().text = ProfileUser.GetUserName();
            }
        }

        updateNumProfiles();
    }

    private void Update() {
        // Return submits the entry like the Done button, but only when the field holds some text.
        if (Input.GetKeyDown(KeyCode.Return) && m_newPlayerSelectButton.GetComponent<InputField>().text.Length > 0) {
            DoneButtonPressed();
        }
    }

    void DeleteProfilePressed() {
        m_deleteOverlay.SetActive(true);
    }

    void DeleteButtonPressed(bool yesPressed) {
        if(yesPressed) {
            if (_selectedProfile != null) {
                for (int i = 0; i < m_profiles.Length; i++) {
                    // Slots are identified by name, so slot objects need distinct names; the first
                    // match is the one cleared.
                    if (_selectedProfile.name == m_profiles[i].name) {
                        m_playButton.SetActive(false);
                        m_deleteButton.SetActive(false);
                        _selectedProfile.GetComponent<Image>().color = _selectedProfile.GetComponent<Button>().colors.normalColor;
                        _selectedProfile.transform.FindChild("Text").GetComponent<Text>().text = string.Empty;
                        _selectedProfile = null;
                        // The slot's stored data is cleared after its highlight, label and buttons
                        // have been reset.
                        ProfileUser.ClearUserData(i);
                        break;
                    }
                }
            }
            m_deleteOverlay.SetActive(false);
            updateNumProfiles();
            return;
        }
        else {
            // No only hides the overlay, leaving the selection and buttons as they were.
            m_deleteOverlay.SetActive(false);
        }
    }

    void ProfileButtonPressed(int user) {
        for (int i = 0; i < m_profiles.Length; i++) {
            // Every slot is reset to its normal colour before the pressed one is tinted, so only
            // one looks selected.
            m_profiles[i].GetComponent<Image>().color = m_profiles[i].GetComponent<Button>().colors.normalColor;
        }

        _selectedProfile = m_profiles[user];
        _selectedProfile.GetComponent<Image>().color = _selectedProfile.GetComponent<Button>().colors.pressedColor;
        
        // A non-null name means an existing profile, which is made current and offered for play or
        // delete; otherwise the entry overlay opens with focus and the touch keyboard.
        if (ProfileUser.GetUserName(user) != null) {
            m_deleteButton.SetActive(true);
            m_playButton.SetActive(true);
            ProfileUser.LoadUserData(user);
        } else {
            m_newProfileOverlay.SetActive(true);
            m_newPlayerSelectButton.GetComponent<InputField>().Select();
            TouchScreenKeyboard.Open(string.Empty);
        }
    }

    public void CancelButtonPressed() {
        // Removes the highlight and clears the typed text, but leaves the slot's stored data
        // unchanged.
        _selectedProfile.GetComponent<Image>().color = _selectedProfile.GetComponent<Button>().colors.normalColor;
        m_newProfileOverlay.SetActive(false);
        m_newPlayerSelectButton.GetComponent<InputField>().text = string.Empty;
        m_deleteButton.SetActive(false);
        m_playButton.SetActive(false);
    }

    public void DoneButtonPressed() {
        m_newProfileOverlay.SetActive(false);
        // The label is set before the emptiness check, so an empty entry also blanks the label.
        _selectedProfile.transform.FindChild("Text").GetComponent<Text>().text = m_newPlayerSelectButton.GetComponent<InputField>().text;

        // For a non-empty entry, the slot's index is found by name, its data is loaded, the label
        // text is copied into m_userName, and the data is saved.
        if(m_newPlayerSelectButton.GetComponent<InputField>().text != string.Empty) {
            for (int i = 0; i < m_profiles.Length; i++) {
                if (_selectedProfile.name == m_profiles[i].name) {
                    ProfileUser.LoadUserData(i);
                    if (m_profiles[i].transform.FindChild("Text").GetComponent<Text>().text != string.Empty) {
                        ProfileUser.GetCurrentUser().m_userName = m_profiles[i].transform.FindChild("Text").GetComponent<Text>().text;
                    }     
                    ProfileUser.SaveCurrentUser();
                    break;
                }
            }
            m_newPlayerSelectButton.GetComponent<InputField>().text = string.Empty;
            m_deleteButton.SetActive(true);
            m_playButton.SetActive(true);
            updateNumProfiles();
        }
        else {
            // An empty entry unhighlights the slot and hides play and delete, leaving stored data
            // untouched.
            _selectedProfile.GetComponent<Image>().color = _selectedProfile.GetComponent<Button>().colors.normalColor;
            m_deleteButton.SetActive(false);
            m_playButton.SetActive(false); 
        }
    }

    void updateNumProfiles() {
        _numProfiles = 0;
        for (int i = 0; i < m_profiles.Length; i++) {
            // Counts the slots whose stored name is not null.
            if (ProfileUser.GetUserName(i) != null) {
                _numProfiles++;
            }
        }
    }
}
