// shoots like the catapult, when its own attack animation releases the bolt
public class SpecialBot_Ballista : SpecialBot_Catapult {
}
