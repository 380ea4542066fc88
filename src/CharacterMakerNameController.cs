/*
 * Draws the character name as an IMGUI text field placed over this object's screen rectangle, with
 * the font scaled to that width. Start fills the field with the saved name or a random nickname. A
 * click on the field while it still shows that starting value clears it, so typing replaces it.
 * CharacterMakerController reads _player_name for saving and sharing.
 */
using UnityEngine;

public class CharacterMakerNameController : MonoBehaviour {
	public GUIStyle characterNameStyle;
	public float fontPercentage = 1f;
	
	public int w;
	public int h;
	
	int oldW;
	int oldH;
	int oldSW;

	/// <summary>
	/// This is replaced in Start by the saved or generated name. The click-to-clear check compares
	/// against it.
	/// </summary>
	string _default = "Enter Name";
	/// <summary>
	/// A value set before Start is kept; only an empty value is filled with the default.
	/// </summary>
	public string _player_name = string.Empty;
	
	/// <summary>
	/// Picks one adjective and one name at random and joins them with a space. Random.Range with
	/// int bounds excludes the upper bound, so every index from 0 to Length-1 can come up. Words
	/// listed more than once are picked more often.
	/// </summary>
	public static string GenerateNickName() {
		// "," [0] is the char ',' handed to Split.
		string[] adjectives = "angry,bad,barbaric,bitter,sweet,brave,brutal,crisp,crunchy,dancing,dirty,dreaded,elastic,endless,dreaded,flaming,flying,forgotten,forsaken,freaky,frozen,furious,grim,gutsy,cruel,desire,heavy,helpless,hidden,hungry,insane,intense,itchy,liquid,lone,lost,massive,meaty,mellow,morbid,moving,nasty,nervous,old,pointless,pure,rare,raw,reborn,rusty,richy,risky,rocking,rocky,rolling,rough,running,runny,rusty,ruthless,sad,screaming,screamy,silly,skilled,sleepy,slidy,small,solid,steamy,stony,stormy,strange,stray,screaming,strong,tainted,tidy,tough,sunny,vicious,vital,wild,wooden,worthy,young,hearty,bad,beauty,boiling,brave,chicken,color,cool,crazy,cute,cute,cute,cutie,smokey,disco,drunken,drunk,dusty,eager,fast,fast,fatty,flower,heavy,hilarious,honey,hot,hungry,icy,little,lone,lonesome,fisty,foxy,loose,lucky,maximum,minimum,rapid,rebel,rotten,shining,skinny,sleepy,mini,maxi,misty,slimy,small,solid,stormy,strong,stupid,sunny,sweet,sweety,swift,sugar,doggy,spacy,stoned,stony,tasty,thirsty,tiny,ugly,warm,willy,beau,honey,beauty,chaos,circus,cult,pet".Split("," [0]);
		string[] names = "echo,eddie,ike,jettie,ace,april,arnold,ava,babe,baby,baby,bam-bam,barney,beam,beans,bella,belle,benson,big Ben,big Boss,blackie,blizzy,bob,bobby,boots,bubba,buddy,buff,buffy,buster,candi,captain,carlos,carmen,cassie,cato,ceasar,charlie,cheese,chef,chen,chester,chevy,chi,claw,clifford,clover,coco,coockie,cooper,cricket,crunch,dallas,davis,dax,daz,digger,dino,dirk,doc,dodge,don,donatelo,doug,duke,dwight,ecco,farley,farter,femme,finch,finster,fletcher,fluffy,foster,frank,gigi,gina,gordo,grimsby,ham,hank,hannah,harley,harry,henry,herman,holmes,honey,hope,hotdog,iggy,ivy,izzy,jack,jackson,jake,jasmine,jazzy,jeanie,jett,jewel,jimmy,joey,jose,josie,kady,kaptain,kate,katie,kelly,kixx,koda,kodi,kody,koko,lana,laney,lena,leo,lexus,lily,limo,lolly,lucky,lucy,mac,madusa,maggie,max,maia,mama,mandy,marco,martini,marvin,meeko,megan,melborne,meow,merry,mia,mich,mickey,miles,miley,milo,mino,missy,moka,mollee,mollie,molly,monster,mouser,moxie,mudd,muffin,muffy,munchie,myrtle,mystery,nala,natasha,neo,niko,noah,oscar,oz,pablo,patty,paul,peach,peeky,penny,pepper,persia,pip,piper,pooh,precious,pugsley,pup,puppy,quick,ramsey,ray,razz,reece,rex,rick,ridley,riley,ripley,rocco,rocks,ronnie,rose,rosie,rosy,rover,roxie,roxy,rubin,rusty,ryder,sam,sammy,scooter,scout,scully,shadow,shaft,sheba,sir,skip,snowman,sophie,spencer,spooky,spot,spunky,star,stella,stinky,stosh,sugar,sully,sultan,tally,tammy,tess,tiny,tootsie,van,wiggy,yada,yoshie,zoe,zoey,angel,baby,baby,baron,baroness,beam,beast,bella,birdie,blackie,boy,breeze,bullet,bunny,cadet,cat,crystal,dancer,darling,dog,doggy,doll,dolly,duck,duckie,duckling,dummy,fairy,farrow,filly,flapper,flipper,fox,freak,galaxy,gangster,gazette,genius,goldbeast,goldfish,goldie,gravy,hare,harmony,hatchling,hawk,honey,honey,hook,hurricane,invader,iron,jockey,joe,joey,judge,juggler,kiddie,king,king,kiss,kit,kitten,lady,lamb,lion,lord,man,moon,moose,moose,moron,mouse,mutant,nelson,pet,phantom,piglet,pilot,pink,pinkie,pirate,pluto,prince,professor,prophet,puglet,pup,puppie,puppy,python,queen,queenie,rabbit,ranger,rat,rebel,romeo,saint,sapphire,sausage,shadow,sinner,skippy,skinny,snake,space,sparrow,spider,spotty,star,steel,storm,stud,sugar,sun,swallow,swan,sweety,swush,tiger,titan,toddler,tumbler,villain,viper,warrior,whelp,willie,wilson,wriggler".Split("," [0]);
		
		string adjective = adjectives[Random.Range(0,adjectives.Length)];
		string name = names[Random.Range(0,names.Length)];
		
		return adjective + " " + name;
	}
 
	void Start () {
		string name = null;
		// A random nickname is used whenever the data or its character is still null at this
		// point.
		if (Singleton<Manager>.Instance.data != null && Singleton<Manager>.Instance.data.character != null) {
			name = Singleton<Manager>.Instance.data.character.name;
		} else {
			name = GenerateNickName();
		}
		
		_default = name;
		if (_player_name == string.Empty) {
			_player_name = _default;	
		}
	}
	
	void OnGUI() {
		Rect rect = Manager.GUIRectWithObject(gameObject, null);

        // The font size is rounded down to a multiple of 10. With fontPercentage 1, a 400-pixel
        // width gives floor(4)*10 = 40, and a 250-pixel width gives floor(2.5)*10 = 20.
        characterNameStyle.fontSize = Mathf.FloorToInt(fontPercentage * rect.width / 100) * 10;
        
		// Input is capped at 20 characters.
		_player_name = GUI.TextField(rect, _player_name, 20, characterNameStyle);
		
		// Only an untouched default is cleared. A saved name also counts as the default, so
		// clicking clears it as well.
		if (
			Input.GetMouseButtonDown(0) &&
			rect.Contains(Event.current.mousePosition) &&
			_player_name == _default
		) {
			_player_name = string.Empty;
		}
	}
}
