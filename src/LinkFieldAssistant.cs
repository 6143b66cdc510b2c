/*
 * Replaces chips on the board with bombs or recoloured simple chips. ForceComboOnField recolours
 * two of the eight neighbours of a random simple chip so that a combo exists. The three bomb
 * creators take a bomb item from ContentAssistant, place it at a slot and, outside bot play, start
 * a BombDrop effect. AddPowerup picks a slot and routes to a creator through FieldAssistant.main.
 * RemoveChipsAboveChipCount replaces simple chips whose colour is outside the level's allowed
 * colours.
 */
using System.Collections.Generic;
using UnityEngine;

public class LinkFieldAssistant: FieldAssistant {

	protected override void Awake() {
		base.Awake();
		// Set after base.Awake so that FieldAssistant.main calls, as in AddPowerup, reach this
		// subclass.
		main = this;
	}



// on force le joueur à jouer un combo (pour lui permettre de passer un checkpoint)
	public override bool ForceComboOnField(){
		SimpleChip[] chips = FindObjectsOfType<SimpleChip>();
		if(chips.Length == 0){
			return(false);
		}
		
		SimpleChip chip = null;
		int x = 0; int y = 0; int id = 0;
		// Shuffling makes the pick random instead of following FindObjectsOfType order.
		Common.shuffleMe<SimpleChip>(chips);
		foreach(SimpleChip c in chips){
			if(c.chip && c.chip.parentSlot && c.chip.parentSlot.slot && !c.matching && c.chip.chipType == "SimpleChip"){		// test d'abord un SimpleChip
				x = c.chip.parentSlot.slot.x; y = c.chip.parentSlot.slot.y; id = c.chip.id;
				int offsetsFound = 0;
				// A candidate needs at least two neighbours, in any of eight directions, holding a
				// stoneless simple chip of another colour; recolouring two of them gives three of
				// one colour.
				foreach(Side s in new Side[]{Side.Bottom, Side.BottomLeft, Side.BottomRight, Side.Top, Side.TopLeft, Side.TopRight, Side.Left, Side.Right}){
					Slot nextSlot = GetNearSlot(x, y, s);
					if(nextSlot && nextSlot.GetChip() && nextSlot.GetChip().chipType == "SimpleChip" && nextSlot.GetChip().id != id && !nextSlot.IsChipWithStone()){
						offsetsFound++;
					}	
				}	
				if(offsetsFound >= 2){
					chip = c;
					break;
				}
			}
		}
		if(chip == null){			// aucun chip trouvé pour déclencher le combo
			return(false);
		}
		
		// Uses the same side order and test as the count, so it replaces the first two qualifying
		// neighbours. For example, chip id 3 at (4,5) with Bottom and Left qualifying turns the
		// chips at (4,5)+offset(Bottom) and (4,5)+offset(Left) into id 3, each keeping its old
		// position.
		int offsetIndex = 0;
		foreach(Side s in new Side[]{Side.Bottom, Side.BottomLeft, Side.BottomRight, Side.Top, Side.TopLeft, Side.TopRight, Side.Left, Side.Right}){
			Slot nextSlot = GetNearSlot(x, y, s);
			if(nextSlot && nextSlot.GetChip() && nextSlot.GetChip().chipType == "SimpleChip" && nextSlot.GetChip().id != id && !nextSlot.IsChipWithStone()){
				int offset_x = Utils.SideOffsetX(s);
				int offset_y = Utils.SideOffsetY(s);
				Vector3 position = nextSlot.GetChip().gameObject.transform.localPosition;
				GameObject.Destroy(nextSlot.GetChip().gameObject);
				GetNewSimpleChip(x + offset_x, y + offset_y, position, id);
				offsetIndex++;
				if(offsetIndex == 2){
					return(true);
				}
			}
		}
		// Reached only if this pass finds fewer than two neighbours where the counting pass found
		// two.
		Debug.LogError("ERROR : on a choisi le mauvais slot....");
		return(false);
	}


	public override Chip GetNewCrossBomb(int x, int y, Vector3 position, int id){
		// The integer Range excludes its upper bound, so this gives 0 or 1: vertical or horizontal
		// with equal odds.
		int choise = UnityEngine.Random.Range(0, 2);
		GameObject bomb;
		if(choise == 0){
			// The drop effect is skipped when a non-movie bot plays or the level is burning at its
			// end.
			if(BadAssBot.ins.isBotActive == false || BadAssBot.ins.isMovieBot) {
				if(SessionAssistant.main.isBurningEndLevel == false) {
					GameObject bombDropObject = Instantiate(GameManager.Instance.BombDropPrefab);
					bombDropObject.GetComponent<BombDrop>().SetBombDrop(GetSlot(x, y), BombDrop.bombDropType.vertical);
					bombDropObject.GetComponent<BombDrop>().StartBombDrop();
				}
			}
			// The item key and the name both come from chipTypes[id], so id must index chipTypes.
			bomb = ContentAssistant.main.GetItem("VerticalBomb" + chipTypes[id]);
			bomb.name = "VerticalBomb_" + chipTypes[id];
		}else{
			if(BadAssBot.ins.isBotActive == false || BadAssBot.ins.isMovieBot) {
				if(SessionAssistant.main.isBurningEndLevel == false) {
					GameObject bombDropObject = Instantiate(GameManager.Instance.BombDropPrefab);
					bombDropObject.GetComponent<BombDrop>().SetBombDrop(GetSlot(x, y), BombDrop.bombDropType.horizontal);
					bombDropObject.GetComponent<BombDrop>().StartBombDrop();
				}
			}
			bomb = ContentAssistant.main.GetItem("HorizontalBomb" + chipTypes[id]);
			bomb.name = "HorizontalBomb_" + chipTypes[id];
		}
		bomb.transform.position = position;
		Chip chip = bomb.GetComponent<Chip>();
		// Binds the bomb to the slot at (x,y), which must exist.
		GetSlot(x, y).SetChip(chip);
		return(chip);
	}


	public override Chip GetNewBomb(int x, int y, Vector3 position, int id){
		if(BadAssBot.ins.isBotActive == false || BadAssBot.ins.isMovieBot) {
			if(SessionAssistant.main.isBurningEndLevel == false) {
				GameObject bombDropObject = Instantiate(GameManager.Instance.BombDropPrefab);
				bombDropObject.GetComponent<BombDrop>().SetBombDrop(GetSlot(x, y), BombDrop.bombDropType.simple);
				bombDropObject.GetComponent<BombDrop>().StartBombDrop();
			}
		}
		GameObject bomb = ContentAssistant.main.GetItem("SimpleBomb" + chipTypes[id]);
		bomb.transform.position = position;
		bomb.name = "Bomb_" + chipTypes[id];
		Chip chip = bomb.GetComponent<Chip>();
		GetSlot(x, y).SetChip(chip);
		return(chip);
	}


	public override Chip GetNewColorBomb(int x, int y, Vector3 position, int id){
		// Unlike the other two creators, this one does not check isBurningEndLevel.
		if(BadAssBot.ins.isBotActive == false || BadAssBot.ins.isMovieBot){
			GameObject bombDropObject = Instantiate(GameManager.Instance.BombDropPrefab);
			bombDropObject.GetComponent<BombDrop>().SetBombDrop(GetSlot(x, y), BombDrop.bombDropType.color);
			bombDropObject.GetComponent<BombDrop>().StartBombDrop();
		}
		
		GameObject bomb = ContentAssistant.main.GetItem("ColorBomb" + chipTypes[id]);
		bomb.transform.position = position;
		bomb.name = "ColorBomb" + chipTypes[id];
		Chip chip = bomb.GetComponent<Chip>();
		GetSlot(x, y).SetChip(chip);
		return(chip);
	}

	public override Chip AddPowerup(int x, int y, Powerup p){
		SlotForChip slot = GetSlot(x, y).GetComponent<SlotForChip>();
		Chip oldChip = slot.chip;
		int chipId;
		// Keeps the old chip's colour; an empty slot gets a random colour in [0, chipCount).
		if(oldChip){
			chipId = oldChip.id;
		}else{
			chipId = Random.Range(0, LevelProfile.main.chipCount);
		}
		// on crée la bombe qui convient
		if(oldChip){
			Destroy(oldChip.gameObject);
		}
		// Goes through FieldAssistant.main, which Awake set to this instance.
		switch(p){
			case Powerup.SimpleBomb:
				oldChip = FieldAssistant.main.GetNewBomb(slot.slot.x, slot.slot.y, slot.transform.position, chipId);
				break;
			case Powerup.CrossBomb:
				oldChip = FieldAssistant.main.GetNewCrossBomb(slot.slot.x, slot.slot.y, slot.transform.position, chipId);
			break;
			case Powerup.ColorBomb:
				oldChip = FieldAssistant.main.GetNewColorBomb(slot.slot.x, slot.slot.y, slot.transform.position, chipId);
				break;
		}
		return(oldChip);
	}


	public override void AddPowerup(Powerup p){
		SimpleChip[] chips = FindObjectsOfType<SimpleChip>();
		if(chips.Length == 0){
			return;
		}
		SimpleChip chip = null;
		int iterationMax = 0;
		// Draws at random until it finds a chip that is not matching; after 200 draws it returns
		// without adding anything.
		while(chip == null || chip.matching){
			chip = chips[Random.Range(0, chips.Length)];
			iterationMax++;
			if(iterationMax > 200){
				return;
			}
		}
		
		// A chip without a parent slot is skipped silently.
		SlotForChip slot = chip.chip.parentSlot;
		if(slot){
			AddPowerup(slot.slot.x, slot.slot.y, p);
		}
	}

	public override void RemoveChipsAboveChipCount(){
		List<int> colorsAllowed = new List<int>();
		// on regarde si il ya des chips de couleur qui sont au dessus du nombre de chips concernés dans le level
		// si c'est le cas, on les remplace par d'autres dont on est sûr qu'elles font partie de notre liste
		for(int i = 0; i < field.chipCount; i++){
			// The allowed colours are the first field.chipCount entries of the session colour
			// mask.
			colorsAllowed.Add(SessionAssistant.main.colorMask[i]);
		}
		// parcours du field
		for(int x = 0; x < field.width; x++){
			for(int y = 0; y < field.height; y++){
				Slot slot = GetSlot(x,y);
				if(!slot){
					continue;
				}
				Chip chip = slot.GetChip();
				// Only simple chips with a real colour are checked; id -1 is left alone.
				if(chip && chip.chipType == "SimpleChip" && chip.id != -1){
					if(!colorsAllowed.Contains(chip.id)){
						// l'id du chip n'est pas compris dans la liste concernée, on le remplace par un nouveau
						Vector3 position = chip.gameObject.transform.localPosition;
						int x1 = chip.parentSlot.slot.x;
						int y1 = chip.parentSlot.slot.y;
						GameObject.Destroy(chip.gameObject);
						// The replacement colour comes from the same first chipCount mask entries,
						// so it always passes the check above.
						GetNewSimpleChip(x1, y1, position, SessionAssistant.main.colorMask[UnityEngine.Random.Range(0, field.chipCount)]);
					}
				}
			}
		}
	}


}
