/*
 * Each frame eases a fill image toward currentHealth over maxHealth of the vThirdPersonMotor that
 * Awake finds once, so the bar trails changes in health.
 */
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.UI;

public class HUDController : MonoBehaviour
{
	public Image healthSlider;

	vThirdPersonMotor cntrl;
	
	void Awake()
	{
		cntrl = FindObjectOfType(typeof(vThirdPersonMotor)) as vThirdPersonMotor;
	}


	void Start ()
	{
		
    }
	
	
	void Update ()
	{
        healthSlider.fillAmount = Mathf.Lerp(healthSlider.fillAmount, (cntrl.currentHealth / cntrl.maxHealth), 1f * Time.fixedDeltaTime);

    }
}
