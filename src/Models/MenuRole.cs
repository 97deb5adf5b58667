namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// One entry of the side menu (CommonAction.GetMenu), with its sub-entries in Children.
    /// </summary>
    public class MenuRole
    {
        public MenuRole()
        {
            this.Children = new List<MenuRole>();
        }

        public System.Guid ID { get; set; }
        public Nullable<System.Guid> ParentID { get; set; }
        public string Name { get; set; }
        public string Url { get; set; }
        public string Controller { get; set; }
        public List<MenuRole> Children { get; set; }
    }
}
