/*
 * Component that declares a private Slider field and empty Start and Update callbacks.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class LoadingPage2 : MonoBehaviour
{

    private Slider m_Slider;

    private void Start()
    {

    }

   
    private void Update()
    {

    }


}
