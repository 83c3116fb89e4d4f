namespace sk.mimevia.rywo
{
    public enum TutorialTarget
    {
        Rotate = 4
    }
}
