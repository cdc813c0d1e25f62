/*
 * Runs two parallel dissolve demos by writing a _BurnAmount float to every material under each
 * object: one on the box's mesh renderers and one on the character's skinned mesh renderers. Each
 * side cycles three controls through ShowOneInGroup so only one is active at a time. The dissolve
 * button starts a run, the scrollbar shows progress while Update raises the amount, and the
 * re-show button appears at the end to zero the materials and bring the dissolve button back. A
 * per-side lock flag is true while idle and false while a run is going, and Update advances only a
 * side whose flag is false.
 */
using UnityEngine;
using UnityEngine.UI;

public class DemoUIManager : MonoBehaviour
{
    [Header("Ethan")]
    public GameObject ethanGameObject;
    private SkinnedMeshRenderer[] m_EthanSkinnedMeshRenderers;
    public Toggle ethanRotateToggle;
    public Button dissolveEthanButton;
    public Scrollbar ethanScrollbar;
    public Button reShowBoxButton;
    /// <summary>
    /// Progress of the running dissolve, from 0 up to about 1; Update resets it to 0 when a run
    /// finishes, so the re-show handler does not have to.
    /// </summary>
    private float m_EthanBurnAmount;
    /// <summary>
    /// Added per second, so a full run takes about 1 / 0.2 = 5 seconds whatever the frame rate.
    /// </summary>
    private float m_EthanBurnSpeed = 0.2f;
    /// <summary>
    /// True while idle, false while Update is advancing the dissolve; the dissolve button starts a
    /// run only when this is true.
    /// </summary>
    private bool m_DissolveEthanLock;
    private Selectable[] m_EthanGroup;

    [Header("Box")]
    public GameObject boxGameObject;
    private MeshRenderer[] m_BoxMeshRenderers;
    public Toggle boxRotateToggle;
    public Button dissolveBoxButton;
    public Scrollbar boxScrollbar;
    public Button reShowEthanButton;
    private float m_BoxBurnAmount;
    private float m_BoxBurnSpeed = 0.2f;
    private bool m_DissolveBoxLock;
    private Selectable[] m_BoxGroup;

    void Awake()
    {
        // Built before any ShowOneInGroup call for this side, since each call walks this array;
        // entry order does not matter because matching is by GameObject.
        m_BoxGroup = new Selectable[]
        {
            dissolveBoxButton,
            boxScrollbar,
            reShowBoxButton
        };

        // Every material on the box's child renderers starts at 0 so the demo opens undissolved.
        m_BoxMeshRenderers = boxGameObject.GetComponentsInChildren<MeshRenderer>();
        if (m_BoxMeshRenderers != null)
        {
            foreach (MeshRenderer meshRenderer in m_BoxMeshRenderers)
            {
                foreach (Material mat in meshRenderer.materials)
                {
                    mat.SetFloat("_BurnAmount", 0.0f);
                }
            }
        }

        boxRotateToggle.onValueChanged.AddListener(delegate
        {
        });

        dissolveBoxButton.onClick.AddListener(delegate
        {
            // Ignores clicks while a run is already in progress.
            if (m_DissolveBoxLock)
            {
                m_DissolveBoxLock = false;
                ShowOneInGroup(m_BoxGroup, boxScrollbar);
            }
        });

        reShowBoxButton.onClick.AddListener(delegate
        {
            // Clears the shader value and empties the scrollbar, then returns to idle with only
            // the dissolve button shown.
            m_DissolveBoxLock = true;
            boxScrollbar.value = 0;
            boxScrollbar.size = 0;
            for (int i = 0; i < m_BoxMeshRenderers.Length; i++)
            {
                foreach (Material mat in m_BoxMeshRenderers[i].materials)
                {
                    mat.SetFloat("_BurnAmount", 0);
                }
            }
            ShowOneInGroup(m_BoxGroup, dissolveBoxButton);
        });

        // Starts idle with only the dissolve button visible.
        boxRotateToggle.isOn = false;
        m_DissolveBoxLock = true;
        ShowOneInGroup(m_BoxGroup, dissolveBoxButton);

        m_EthanGroup = new Selectable[]
        {
            dissolveEthanButton,
            ethanScrollbar,
            reShowEthanButton
        };

        m_EthanSkinnedMeshRenderers = ethanGameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        if (m_EthanSkinnedMeshRenderers != null)
        {
            foreach (SkinnedMeshRenderer skinnedMeshRenderer in m_EthanSkinnedMeshRenderers)
            {
                foreach (Material mat in skinnedMeshRenderer.materials)
                {
                    mat.SetFloat("_BurnAmount", 0.0f);
                }
            }
        }

        ethanRotateToggle.onValueChanged.AddListener(delegate
        {
        });

        dissolveEthanButton.onClick.AddListener(delegate
        {
            if (m_DissolveEthanLock)
            {
                m_DissolveEthanLock = false;
                ShowOneInGroup(m_EthanGroup, ethanScrollbar);
            }
        });

        reShowEthanButton.onClick.AddListener(delegate
        {
            m_DissolveEthanLock = true;
            ethanScrollbar.size = 0;
            ethanScrollbar.value = 0;
            for (int i = 0; i < m_EthanSkinnedMeshRenderers.Length; i++)
            {
                foreach (Material mat in m_EthanSkinnedMeshRenderers[i].materials)
                {
                    mat.SetFloat("_BurnAmount", 0);
                }
            }
            ShowOneInGroup(m_EthanGroup, dissolveEthanButton);
        });

        ethanRotateToggle.isOn = false;
        m_DissolveEthanLock = true;
        ShowOneInGroup(m_EthanGroup, dissolveEthanButton);
    }

    void Update()
    {
        if (!m_DissolveBoxLock && m_BoxMeshRenderers != null)
        {
            // At 60 fps Time.deltaTime is about 0.0167, so the amount grows by about 0.2 × 0.0167
            // ≈ 0.0033 per frame.
            if (m_BoxBurnAmount < 1.0f)
            {
                // The check comes before the increment, so the last step can push the amount
                // slightly past 1 before the next frame's else branch ends the run.
                m_BoxBurnAmount += m_BoxBurnSpeed * Time.deltaTime;
                // Size shows progress while value stays 0, so the filled part grows from the start
                // edge.
                boxScrollbar.size = m_BoxBurnAmount;
                boxScrollbar.value = 0;
                for (int i = 0; i < m_BoxMeshRenderers.Length; i++)
                {
                    foreach(Material mat in m_BoxMeshRenderers[i].materials)
                    {
                        mat.SetFloat("_BurnAmount", m_BoxBurnAmount);
                    }
                }
            }
            else
            {
                // Run finished: reset the counter, return to idle and show only the re-show
                // button.
                m_BoxBurnAmount = 0;
                m_DissolveBoxLock = true;
                ShowOneInGroup(m_BoxGroup, reShowBoxButton);
            }
        }

        // Same logic for the character's skinned mesh renderers, with its own counter, speed and
        // lock.
        if (!m_DissolveEthanLock && m_EthanSkinnedMeshRenderers != null)
        {
            if (m_EthanBurnAmount < 1.0f)
            {
                m_EthanBurnAmount += m_EthanBurnSpeed * Time.deltaTime;
                ethanScrollbar.size = m_EthanBurnAmount;
                ethanScrollbar.value = 0;
                for (int i = 0; i < m_EthanSkinnedMeshRenderers.Length; i++)
                {
                    foreach (Material mat in m_EthanSkinnedMeshRenderers[i].materials)
                    {
                        mat.SetFloat("_BurnAmount", m_EthanBurnAmount);
                    }
                }
            }
            else
            {
                m_EthanBurnAmount = 0;
                m_DissolveEthanLock = true;
                ShowOneInGroup(m_EthanGroup, reShowEthanButton);
            }
        }
    }

    /// <summary>
    /// Activates the GameObject of one and deactivates every other entry in Selectables; if one is
    /// not in the array, all entries are hidden.
    /// </summary>
    private void ShowOneInGroup(Selectable[] Selectables, Selectable one)
    {
        var oneGameObject = one.gameObject;
        for (int i = 0; i < Selectables.Length; i++)
        {
            var selecterGameObject = Selectables[i].gameObject;
            if (selecterGameObject == oneGameObject)
            {
                selecterGameObject.SetActive(true);
            }
            else
            {
                selecterGameObject.SetActive(false);
            }
        }
  
    }

   
}
