/*
 * Serves a fixed list of three Person records at GET /Persons through attribute routing. The list
 * is rebuilt on every request, and nothing is stored between calls.
 */
using System.Collections.Generic;
using System.Web.Http;

namespace RpiMono.Controllers
{
    public class RaspController : ApiController
    {
        [Route("Persons"), HttpGet]
        public IHttpActionResult PersonsList()
        {
            List<Person> persons = new List<Person>
            {
                new Person()
                {
                    Name = "Deniz",
                    Surname = "Kaya",
                    City = "Malatya"
                },
                new Person()
                {
                    Name = "Selim",
                    Surname = "Aydin",
                    City = "El-Aziz"
                },
                new Person()
                {
                    Name = "Can",
                    Surname = "Ozturk",
                    City = "Belen"
                }
            };
            // Ok returns a 200 response whose body is written by the JSON formatter set up in
            // Config.Register, so each person carries a $id.
            return Ok(persons);
        }

        public class Person
        {
            public string Name { get; set; }
            public string Surname { get; set; }
            public string City { get; set; }
        }
    }
}
