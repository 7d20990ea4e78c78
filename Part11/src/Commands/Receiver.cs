/*
 * Declares the abstract receiver whose subclasses supply the user, file, calculation, print, copy
 * and export operations.
 */
namespace Part11.Commands
{
    public abstract class Receiver
    {
        public abstract void ManageUser();

        public abstract void Open();

        public abstract void Save();

        public abstract void Calculate();

        public abstract void print();

        public abstract void Copy();

        public abstract void Export();
    }
}
