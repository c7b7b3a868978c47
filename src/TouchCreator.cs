/*
 * Holder for a made-up touch; InputHelper keeps two of them and reads none.
 */
public class TouchCreator
{
}
