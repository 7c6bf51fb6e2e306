/*
 * Runs the power-up shop and the in-game power-up panel, keeping all state in PlayerPrefs: owned
 * counts, pin totals and CurrentPowerUp, the component type name of the selected power-up. The buy
 * methods reprice, compute the balance as purchased plus earned minus spent, and record a sale by
 * raising skPinsSpent and the owned count. The add methods attach the selected component to the
 * player's ball by name only if one is owned, and RemoveCurrent detaches it. The panel slides
 * between the power button's x and 100 units to its left, with PanelIn tracking which one it is
 * heading for.
 */
using System;
using UnityEngine;
using System.Text.RegularExpressions;
using Boo.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class PowerBallMgr : MonoBehaviour
{
	public PlayerController Player;

	public GameObject PowerUpPanel;

	public LevelController LevelControl;

	public bool PanelIn;

	public SpriteText GoldpinTotal;

	public AudioClip sfx_show_buy_gp;

	public AudioClip sfx_show_gp_add;

	public UIPanelManager PanelMgr;

	public SpriteText BombCounter;

	public SpriteText SplitCounter;

	public SpriteText SteerCounter;

	public SpriteText GameBombCounter;

	public SpriteText GameSplitCounter;

	public SpriteText GameSteerCounter;

	public SpriteText PowerTextHelp;

	public GameObject PowerBtn;

	public int pricebomb;

	public int pricesplit;

	public int pricesteer;

	public SpriteText[] PowerUpPriceText;

	public PowerBallMgr()
	{
		// Full prices; SetPricing lowers them to 750/500/250 when pinPurchase is not 1, and
		// nothing raises them again for this component's lifetime.
		this.pricebomb = 1500;
		this.pricesplit = 1000;
		this.pricesteer = 500;
	}

	public virtual void SelectPowerUp(string powerUp)
	{
		// Clearing first detaches any power-up already on the ball, so at most one tracked name is
		// attached at a time.
		this.RemoveCurrent();
		PlayerPrefs.SetString("CurrentPowerUp", powerUp);
	}

	public virtual void Start()
	{
		Debug.Log("****** START *****");
		// A time of 0 places the panel at its hidden spot, 100 units left of the button, without a
		// visible slide.
		iTween.MoveTo(this.PowerUpPanel, new Hash { { "x", this.PowerBtn.transform.position.x - 100 }, { "time", 0 }, { "easetype", "linear" } });
		this.SetCounters();
	}

	public virtual void AddBombPowerUp()
	{
		// Owning one is required but the count is not spent here; PowerUpBomb.Explode takes one
		// off when it actually detonates.
		int owned = PlayerPrefs.GetInt("PowerUpBomb");
		if (owned > 0)
		{
			this.SelectPowerUp("PowerUpBomb");
			this.AddPowerUp();
			this.PowerTextHelp.Text = "Tap to detonate";
		}
		else
		{
			// With none owned, LevelControl pauses the game and a sound plays instead of any
			// selection.
			this.LevelControl.PowerUpPause();
			if ((PlayerPrefs.GetInt("SOUND") != 0))
			{
				this.audio.PlayOneShot(this.sfx_show_gp_add);
			}
		}
	}

	public virtual void AddSplitPowerUp()
	{
		int owned = PlayerPrefs.GetInt("PowerUpSplit");
		if (owned > 0)
		{
			this.SelectPowerUp("PowerUpSplit");
			this.AddPowerUp();
			this.PowerTextHelp.Text = "Tap to split";
		}
		else
		{
			this.LevelControl.PowerUpPause();
			if ((PlayerPrefs.GetInt("SOUND") != 0))
			{
				this.audio.PlayOneShot(this.sfx_show_gp_add);
			}
		}
	}

	public virtual void AddSteerPowerUp()
	{
		int owned = PlayerPrefs.GetInt("PowerUpSteer");
		if (owned > 0)
		{
			this.SelectPowerUp("PowerUpSteer");
			this.AddPowerUp();
			this.PowerTextHelp.Text = "Tap to enlarge";
		}
		else
		{
			this.LevelControl.PowerUpPause();
			if ((PlayerPrefs.GetInt("SOUND") != 0))
			{
				this.audio.PlayOneShot(this.sfx_show_gp_add);
			}
		}
	}

	public virtual void SetCounters()
	{
		// Adding string.Empty turns the int into text; a key never set reads as 0.
		this.BombCounter.Text = PlayerPrefs.GetInt("PowerUpBomb") + string.Empty;
		this.SplitCounter.Text = PlayerPrefs.GetInt("PowerUpSplit") + string.Empty;
		this.SteerCounter.Text = PlayerPrefs.GetInt("PowerUpSteer") + string.Empty;
	}

	public virtual void SetInGameCounters()
	{
		this.GameBombCounter.Text = PlayerPrefs.GetInt("PowerUpBomb") + string.Empty;
		this.GameSplitCounter.Text = PlayerPrefs.GetInt("PowerUpSplit") + string.Empty;
		this.GameSteerCounter.Text = PlayerPrefs.GetInt("PowerUpSteer") + string.Empty;
	}

	public virtual void SetPricing()
	{
		Debug.Log(RuntimeServices.op_Addition("********* SET PRICING ******** ", PlayerPrefs.GetInt("enablePinPurchase")));
		// Any value other than 1, including an unset key, selects the lower prices.
		if ((PlayerPrefs.GetInt("pinPurchase") != 1))
		{
			this.pricebomb = 750;
			this.pricesplit = 500;
			this.pricesteer = 250;
		}
		// The regex puts a comma before each digit followed by a multiple of three digits up to
		// the end: 1500 gives "1,500", 750 stays "750". PowerUpPriceText needs three entries:
		// bomb, split, steer.
		this.PowerUpPriceText[0].Text = Regex.Replace(RuntimeServices.op_Addition(this.pricebomb, string.Empty), "(\\d)(?=(\\d{3})+$)", "$1,");
		this.PowerUpPriceText[1].Text = Regex.Replace(RuntimeServices.op_Addition(this.pricesplit, string.Empty), "(\\d)(?=(\\d{3})+$)", "$1,");
		this.PowerUpPriceText[2].Text = Regex.Replace(RuntimeServices.op_Addition(this.pricesteer, string.Empty), "(\\d)(?=(\\d{3})+$)", "$1,");
	}

	public virtual void BuyBombPowerUp()
	{
		// Repricing first makes the comparison use the current price. Example: purchased 2000,
		// earned 300, spent 800 gives 1500, which is enough for a 1500 bomb, and spent becomes
		// 2300.
		this.SetPricing();
		int num = PlayerPrefs.GetInt("skPinsPurchased") + PlayerPrefs.GetInt("skPinsEarned") - PlayerPrefs.GetInt("skPinsSpent");
		if ((num >= this.pricebomb))
		{
			int @int = PlayerPrefs.GetInt("skPinsSpent");
			PlayerPrefs.SetInt("skPinsSpent", this.pricebomb + @int);
			int num2 = PlayerPrefs.GetInt("PowerUpBomb") + 1;
			PlayerPrefs.SetInt("PowerUpBomb", num2);
			this.BombCounter.Text = RuntimeServices.op_Addition(num2, string.Empty);
			this.PlayPurchaseEffect();
			if ((PlayerPrefs.GetInt("SOUND") != 0))
			{
				this.audio.PlayOneShot(this.sfx_show_buy_gp);
			}
		}
		else
		{
			// Too few pins brings in the Confirm_NoGP panel and changes nothing stored.
			this.DisplayGPScreen();
		}
	}

	public virtual void DisplayGPScreen()
	{
		this.PanelMgr.BringInImmediate("Confirm_NoGP");
	}

	public virtual void Awake()
	{
		// Pricing runs in Awake, so the price labels are filled before Start positions the panel.
		this.SetPricing();
	}

	public virtual void BuySteerPowerUp()
	{
		this.SetPricing();
		// Same balance check as the bomb purchase, using the steer price.
		int num = PlayerPrefs.GetInt("skPinsPurchased") + PlayerPrefs.GetInt("skPinsEarned") - PlayerPrefs.GetInt("skPinsSpent");
		if ((num >= this.pricesteer))
		{
			int @int = PlayerPrefs.GetInt("skPinsSpent");
			PlayerPrefs.SetInt("skPinsSpent", this.pricesteer + @int);
			int num2 = PlayerPrefs.GetInt("PowerUpSteer") + 1;
			PlayerPrefs.SetInt("PowerUpSteer", num2);
			this.SteerCounter.Text = RuntimeServices.op_Addition(num2, string.Empty);
			this.PlayPurchaseEffect();
			if ((PlayerPrefs.GetInt("SOUND") != 0))
			{
				this.audio.PlayOneShot(this.sfx_show_buy_gp);
			}
		}
		else
		{
			this.DisplayGPScreen();
		}
	}

	public virtual void BuySplitPowerUp()
	{
		this.SetPricing();
		// Same balance check as the bomb purchase, using the split price.
		int num = PlayerPrefs.GetInt("skPinsPurchased") + PlayerPrefs.GetInt("skPinsEarned") - PlayerPrefs.GetInt("skPinsSpent");
		if ((num >= this.pricesplit))
		{
			int @int = PlayerPrefs.GetInt("skPinsSpent");
			PlayerPrefs.SetInt("skPinsSpent", this.pricesplit + @int);
			int num2 = PlayerPrefs.GetInt("PowerUpSplit") + 1;
			PlayerPrefs.SetInt("PowerUpSplit", num2);
			this.SplitCounter.Text = RuntimeServices.op_Addition(num2, string.Empty);
			this.PlayPurchaseEffect();
			if ((PlayerPrefs.GetInt("SOUND") != 0))
			{
				this.audio.PlayOneShot(this.sfx_show_buy_gp);
			}
		}
		else
		{
			this.DisplayGPScreen();
		}
	}

	public virtual void PlayPurchaseEffect()
	{
		// The balance is read after the caller raised skPinsSpent, so the total shows the amount
		// left. The punch ignores the time scale, so it still plays while the game is paused.
		int num = PlayerPrefs.GetInt("skPinsPurchased") + PlayerPrefs.GetInt("skPinsEarned") - PlayerPrefs.GetInt("skPinsSpent");
		this.GoldpinTotal.Text = Regex.Replace(num + string.Empty, "(\\d)(?=(\\d{3})+$)", "$1,");
		iTween.PunchScale(this.GoldpinTotal.gameObject, new Hash { { "amount", new Vector3(0.5f, 0.5f, 0.5f) }, { "time", 0.5f }, { "ignoretimescale", true } });
	}

	public virtual void DisableHelpText()
	{
		this.PowerTextHelp.renderer.enabled = false;
	}

	public virtual void ShowHelpText()
	{
		// Empty text means no power-up has been chosen since the last clear, so nothing is shown.
		if ((this.PowerTextHelp.Text != string.Empty))
		{
			this.PowerTextHelp.renderer.enabled = true;
			iTween.FadeTo(this.PowerTextHelp.gameObject, new Hash { { "alpha", 1 }, { "time", 0.25f }, { "ignoretimescale", true } });
		}
	}

	public virtual void ResetPlayer()
	{
		// Clearing the text keeps a later ShowHelpText from showing the old hint.
		this.PowerTextHelp.Text = string.Empty;
		this.DisableHelpText();
	}

	public virtual void ResetFrame()
	{
		this.PowerTextHelp.Text = string.Empty;
		this.DisableHelpText();
	}

	public virtual void Replay()
	{
		this.DisableHelpText();
	}

	public virtual void ScoreCard()
	{
		this.DisableHelpText();
	}

	public virtual void ClearRecording()
	{
		this.RemoveCurrent();
	}

	public virtual void RemoveCurrent()
	{
		Debug.Log("RemoveCurrent Powerup");
		this.PowerTextHelp.Text = string.Empty;
		// Fades the hint out over half a second, then DisableHelpText runs on this object to hide
		// the renderer.
		iTween.FadeTo(this.PowerTextHelp.gameObject, new Hash { { "alpha", 0 }, { "time", 0.5f }, { "ignoretimescale", true }, { "oncomplete", "DisableHelpText" }, { "oncompletetarget", this.gameObject } });
		string powerUp = PlayerPrefs.GetString("CurrentPowerUp");
		// An empty name means nothing is selected; the fade above still runs.
		if ((powerUp == string.Empty))
		{
			return;
		}
		// GetComponent with a string looks the component up by type name, the same name
		// AddComponent uses below.
		PlayerPrefs.SetString("CurrentPowerUp", string.Empty);
		if (this.Player.BowlingBall.GetComponent(powerUp))
		{
			UnityEngine.Object.Destroy(this.Player.BowlingBall.GetComponent(powerUp));
		}
	}

	public virtual void AddPowerUp()
	{
		string powerUp = PlayerPrefs.GetString("CurrentPowerUp");
		if ((powerUp == string.Empty))
		{
			return;
		}
		// Adding only when absent keeps repeated taps from stacking two copies on the ball.
		if (this.Player.BowlingBall.GetComponent(powerUp) == null)
		{
			this.Player.BowlingBall.AddComponent(powerUp);
		}
		// The panel closes a tenth of a second later through Invoke, not at once.
		this.Invoke("ClosePowerUpPanel", 0.1f);
	}

	public virtual void Pause()
	{
		this.ClosePowerUpPanel();
	}

	public virtual void Throw()
	{
		// The hint for the selected power-up appears when the ball is thrown.
		this.ShowHelpText();
		this.ClosePowerUpPanel();
	}

	public virtual void Rolling()
	{
		this.ClosePowerUpPanel();
		string powerUp = PlayerPrefs.GetString("CurrentPowerUp");
		// With no power-up selected, the hint is hidden once the ball rolls.
		if ((powerUp == string.Empty))
		{
			this.DisableHelpText();
		}
	}

	public virtual void OpenPowerUpPanel()
	{
		// A second press while the panel is in closes it.
		if (this.PanelIn)
		{
			this.ClosePowerUpPanel();
		}
		else
		{
			int tipNumber = this.LevelControl.GetTipNumber();
			// When LevelControl reports tip number 6, opening the panel turns the tutorial off and
			// stores TUTORIAL as 0.
			if ((tipNumber == 6))
			{
				this.LevelControl.Message("DisableTut");
				PlayerPrefs.SetInt("TUTORIAL", 0);
			}
			this.SetCounters();
			this.SetInGameCounters();
			string powerUp = PlayerPrefs.GetString("CurrentPowerUp");
			// Reopening the panel removes a power-up already attached to the ball, so the player
			// chooses again.
			if (this.Player.BowlingBall.GetComponent(powerUp))
			{
				UnityEngine.Object.Destroy(this.Player.BowlingBall.GetComponent(powerUp));
				this.PowerTextHelp.Text = string.Empty;
				this.DisableHelpText();
				PlayerPrefs.SetString("CurrentPowerUp", string.Empty);
			}
			this.PanelIn = true;
			// Snapping to the hidden spot first makes the spring always start 100 units left of
			// the button, even if a close was still moving.
			Vector3 panelPosition = this.PowerUpPanel.transform.position;
			panelPosition.x = this.PowerBtn.transform.position.x - 100;
			this.PowerUpPanel.transform.position = panelPosition;
			iTween.MoveTo(this.PowerUpPanel, new Hash { { "x", this.PowerBtn.transform.position.x }, { "time", 1 }, { "easetype", "spring" } });
		}
	}

	public virtual void ClosePowerUpPanel()
	{
		this.PanelIn = false;
		// Stopping the panel's running tweens keeps the opening spring from fighting the closing
		// one.
		iTween.Stop(this.PowerUpPanel);
		iTween.MoveTo(this.PowerUpPanel, new Hash { { "x", this.PowerBtn.transform.position.x - 100 }, { "time", 1 }, { "easetype", "spring" } });
	}

	public virtual void Main()
	{
	}
}
